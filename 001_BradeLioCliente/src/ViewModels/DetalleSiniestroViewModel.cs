/*
 * Loads and shows the detail of one claim. The caller sets Siniestro.GuidReportSiniestro on the
 * empty DTO made in the constructor and then calls ObtenerDetalleSiniestroAsync, which swaps in
 * the fetched DTO. ResponderCommand then opens the reply page with whatever Siniestro holds at
 * that moment.
 */
using BradeLio.Cliente.Controls;
using BradeLio.Cliente.Exceptions;
using BradeLio.Cliente.Helpers;
using BradeLio.Cliente.Helpers.Base;
using BradeLio.Cliente.Models.Objetos;
using BradeLio.Cliente.Resources;
using BradeLio.Cliente.Services.Siniestros;
using BradeLio.Cliente.Views;
using System;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;

namespace BradeLio.Cliente.ViewModels
{
    public class DetalleSiniestroViewModel : BaseViewModel
    {
        readonly ISiniestrosService siniestrosService;

        DetalleSiniestroDTO siniestro { get; set; }
        public DetalleSiniestroDTO Siniestro
        {
            get => siniestro;
            set
            {
                siniestro = value;
                SetPropertyChanged();
            }
        }

        bool procesoCompletado { get; set; }
        /// <summary>
        /// Becomes true only after a successful load and is never reset here, so it stays true
        /// across later loads that fail.
        /// </summary>
        public bool ProcesoCompletado
        {
            get => procesoCompletado;
            set
            {
                procesoCompletado = value;
                SetPropertyChanged();
            }
        }

        public ICommand ResponderCommand
        {
            // A new Command is built on every read of the property.
            get => new Command(async () => { await ResponderAsync(); });
        }
        async Task ResponderAsync()
        {
            await App.MasterDetail.Detail.Navigation.PushAsync(new ResponderSiniestroPage(Siniestro));
        }

        public DetalleSiniestroViewModel(ISiniestrosService siniestrosService)
        {
            this.siniestrosService = siniestrosService;
            // The empty DTO gives the caller an object to put GuidReportSiniestro on before
            // loading.
            Siniestro = new DetalleSiniestroDTO();
        }
        public async Task ObtenerDetalleSiniestroAsync()
        {
            try
            {
                using (new Busy(this))
                {
                    // Reads the key from the current Siniestro, so the key must be set before this
                    // call.
                    var resultado = await siniestrosService.ObtenerDetalleSiniestroAsync(Siniestro.GuidReportSiniestro, CancellationToken);

                    // A null result, or a null Dato, is ignored without any alert. An unsuccessful
                    // result that has data shows the service message.
                    if (resultado != null && resultado.Dato != null)
                    {
                        if (resultado.ProcesoExitoso)
                        {
                            Siniestro = resultado.Dato;
                            // Set on the fetched object after it replaces the old one, so the flag
                            // belongs to the new detail.
                            Siniestro.EsConsulta = true;
                            ProcesoCompletado = true;
                        }
                        else
                            await App.NotificationService.MostrarAlertaAsync(AppResources.TituloNotificacion, resultado.Mensaje);
                    }
                }
            }
            catch (ServiceConectivityException)
            {
                await App.NotificationService.MostrarAlertaAsync(AppResources.TituloNotificacion, AppResources.SinConexionRed);
            }
            catch (CancelTaskException)
            {

            }
            catch (Exception ex)
            {
                await App.NotificationService.MostrarAlertaAsync(AppResources.TituloNotificacion, ex.Message);
            }

        }
    }
}
