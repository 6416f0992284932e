/*
 * Sends a customer's comment on a claim report from the reply screen. EnviarComentarioCommand runs
 * EnviarComentarioAsync. That method fetches the report again through ISiniestrosService using
 * Siniestro.GuidReportSiniestro, and posts the comment only if the ticket is not CERRADO. On
 * success, or when the ticket is closed, it shows an alert and pops the current detail page.
 * Connectivity loss, a failed response and other exceptions become alerts, while
 * CancelTaskException is ignored.
 */
using BradeLio.Cliente.Exceptions;
using BradeLio.Cliente.Helpers.Base;
using BradeLio.Cliente.Models.Enumerators;
using BradeLio.Cliente.Models.Objetos;
using BradeLio.Cliente.Resources;
using BradeLio.Cliente.Services.Siniestros;
using System;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;

namespace BradeLio.Cliente.ViewModels
{
    public class ResponderSiniestroViewModel : BaseViewModel
    {
        #region Properties

        private readonly ISiniestrosService siniestrosService;

        DetalleSiniestroDTO siniestro { get; set; }
        public DetalleSiniestroDTO Siniestro
        {
            get { return siniestro; }
            set
            {
                siniestro = value;
                SetPropertyChanged(nameof(Siniestro));
            }
        }

        string mensaje { get; set; }
        public string Mensaje
        {
            get { return mensaje; }
            set
            {
                mensaje = value;
                SetPropertyChanged(nameof(Mensaje));
            }
        }

        #endregion

        #region "Commands" 

        public ICommand EnviarComentarioCommand
        {
            get { return new Command(async () => { await EnviarComentarioAsync(); }); }
        }

        #endregion

        #region ctor

        public ResponderSiniestroViewModel(ISiniestrosService siniestrosService)
        {
            this.siniestrosService = siniestrosService;

            // Starts as an empty DTO so Siniestro is never null after construction; the report
            // GUID sent to the service comes from whatever is assigned to Siniestro later.
            Siniestro = new DetalleSiniestroDTO();
        }

        #endregion

        #region Task

        /// <summary>
        /// Task que envia el comentario del cliente
        /// </summary>
        /// <returns></returns>
        private async Task EnviarComentarioAsync()
        {
            try
            {
                // The Busy scope is disposed when this block exits, whether normally or because an
                // exception escapes; the catch blocks below run only after that disposal.
                using (new Busy(this))
                {
                    // Reads the report again so that a ticket closed since this screen opened is
                    // detected before the comment is posted.
                    var siniestroExistente = await siniestrosService.ObtenerDetalleSiniestroAsync(Siniestro.GuidReportSiniestro, CancellationToken);

                    if (siniestroExistente.Dato.EstadoSeguimientoTicket != EstadoSeguimientoTicket.CERRADO)
                    {
                        SiniestroComentarioDTO request = new SiniestroComentarioDTO();

                        // Strips blank and whitespace-only lines together with their line breaks,
                        // e.g. "Hola\n\n  \nAdios" becomes "Hola\nAdios". A null Mensaje makes
                        // Regex.Replace throw, which ends in the general catch alert.
                        request.Comentario = Regex.Replace(Mensaje, @"^\s*$[\r\n]*", string.Empty, RegexOptions.Multiline);
                        request.GuidReportSiniestro = Siniestro.GuidReportSiniestro;

                        var response = await siniestrosService.AgregarComentarioSiniestroAsync(request, CancellationToken);

                        if (response.ProcesoExitoso)
                        {
                            await App.NotificationService.MostrarAlertaAsync(AppResources.TituloNotificacion, AppResources.MensajeExitoAgregarComentario);
                            await App.MasterDetail.Detail.Navigation.PopAsync();
                        }
                        else
                            await App.NotificationService.MostrarAlertaAsync(AppResources.TituloNotificacion, response.Mensaje);
                    }
                    else
                    {
                        // For a closed ticket nothing is sent; the user is told and taken back to
                        // the previous page.
                        await App.NotificationService.MostrarAlertaAsync(AppResources.TituloNotificacion, AppResources.SiniestroCerrado);
                        await App.MasterDetail.Detail.Navigation.PopAsync();
                    }
                }
            }
            catch (ServiceConectivityException ex)
            {
                await App.NotificationService.MostrarAlertaAsync(AppResources.TituloNotificacion, AppResources.SinConexionRed);
            }
            catch (CancelTaskException ex)
            {
            }
            catch (Exception ex)
            {
                await App.NotificationService.MostrarAlertaAsync(AppResources.TituloNotificacion, ex.Message);
            }
        }
        #endregion
    }
}
