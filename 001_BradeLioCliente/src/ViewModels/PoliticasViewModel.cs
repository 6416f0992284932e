/*
 * Loads the current privacy policy into PoliticasPrivacidad for binding, using the terms service
 * and the base view model's CancellationToken. The page calls ConsultaPoliticasActualesAsync, and
 * every failure ends in an alert instead of an exception.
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
    public class PoliticasViewModel : BaseViewModel
    {
        private readonly ITerminosService terminosService;

        private AvisoPrivacidadDTO politicasPrivacidad { get; set; }
        public AvisoPrivacidadDTO PoliticasPrivacidad { get => politicasPrivacidad; set { politicasPrivacidad = value; SetPropertyChanged(nameof(PoliticasPrivacidad)); } }

        public PoliticasViewModel(ITerminosService terminosService)
        {
            this.terminosService = terminosService;
        }

        public async Task ConsultaPoliticasActualesAsync()
        {
            try
            {
                // Busy sits inside the try here, so it is disposed before any catch handler shows
                // its alert.
                using (new Busy(this))
                {
                    var respuesta = await terminosService.ConsultaPoliticasActualesAsync(CancellationToken);
                    // A successful answer with a null Dato still falls to the else branch, so the
                    // user sees respuesta.Mensaje and the previous policy stays in place.
                    if (respuesta.ProcesoExitoso && respuesta.Dato != null)
                    {
                        PoliticasPrivacidad = respuesta.Dato;
                    }
                    else
                    {
                        await App.NotificationService.MostrarAlertaAsync(AppResources.TituloNotificacion, respuesta.Mensaje);
                    }
                }
            }
            catch (ServiceConectivityException ex)
            {
                // A no-network error gets the fixed resource text. A cancellation is swallowed
                // without any message, and any other exception shows its own Message.
                await App.NotificationService.MostrarAlertaAsync(AppResources.TituloNotificacion, AppResources.SinConexionRed);
            }
            catch (CancelTaskException ex1)
            {

            }
            catch (Exception ex2)
            {
                await App.NotificationService.MostrarAlertaAsync(AppResources.TituloNotificacion, ex2.Message);
            }
        }
    }
}
