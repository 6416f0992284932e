/*
 * Fetches the current terms and conditions through ITerminosService and exposes them as
 * TerminosYCondiciones. Failed responses and errors are shown as alerts, while a cancellation is
 * ignored.
 */
using BradeLio.Cliente.Exceptions;
using BradeLio.Cliente.Helpers.Base;
using BradeLio.Cliente.Models.Objetos;
using BradeLio.Cliente.Resources;
using BradeLio.Cliente.Services.Terminos;
using System;
using System.Threading.Tasks;

namespace BradeLio.Cliente.ViewModels
{
    public class TerminosYCondicionesViewModel : BaseViewModel
    {
        #region Atributos

        private readonly ITerminosService terminosService;

        private TerminoCondicionDTO terminosYCondiciones { get; set; }
        public TerminoCondicionDTO TerminosYCondiciones
        {
            get => terminosYCondiciones;
            // The setter raises change notification on every assignment, including the one made
            // after a successful load.
            set
            {
                terminosYCondiciones = value;
                SetPropertyChanged(nameof(TerminosYCondiciones));
            }
        }

        #endregion
        #region Constructores
        public TerminosYCondicionesViewModel(ITerminosService terminosService)
        {
            this.terminosService = terminosService;
        }
        #endregion
        #region Metodo

        /// <summary>
        /// Este metodo consulta la lista de terminos y condiciones actuales por medio del web service
        /// </summary>
        public async Task ConsultaTerminosActualesAsync()
        {
            try
            {
                using (new Busy(this))
                {
                    var respuesta = await terminosService.ConsultaTerminosActualesAsync(CancellationToken);

                    // A successful response with a null Dato still counts as failure, so
                    // TerminosYCondiciones keeps its previous value and the server's Mensaje is
                    // shown instead.
                    if (respuesta.ProcesoExitoso && respuesta.Dato != null)
                    {
                        TerminosYCondiciones = respuesta.Dato;
                    }
                    else
                    {
                        await App.NotificationService.MostrarAlertaAsync(AppResources.TituloNotificacion, respuesta.Mensaje);
                    }
                }
            }
            catch (ServiceConectivityException)
            {
                // Connectivity errors show the no-network text, cancellation passes silently, and
                // any other exception shows its own message.
                await App.NotificationService.MostrarAlertaAsync(AppResources.TituloNotificacion, AppResources.SinConexionRed);
            }
            catch (CancelTaskException) { }
            catch (Exception ex)
            {
                await App.NotificationService.MostrarAlertaAsync(AppResources.TituloNotificacion, ex.Message);
            }
        }
        #endregion
    }
}
