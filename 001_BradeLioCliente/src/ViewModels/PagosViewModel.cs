/*
 * Shows the client's current service status on the payments screen and links to payment methods.
 * ObtenerServicioAsync reads the service for the client GUID stored in Settings. It maps the
 * returned ServicioEstado to an icon name, a title and a localized description that embeds dates
 * and, for active services, the plan name. Unknown states blank all three fields, and failures
 * show an alert instead. FormasDePagoCommand pushes the payment-methods page onto the detail
 * navigation stack.
 */
using BradeLio.Cliente.Exceptions;
using BradeLio.Cliente.Helpers;
using BradeLio.Cliente.Helpers.Base;
using BradeLio.Cliente.Models.Enumerators;
using BradeLio.Cliente.Resources;
using BradeLio.Cliente.Services.Clientes;
using BradeLio.Cliente.Services.FormaPago;
using BradeLio.Cliente.Views;
using System;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace BradeLio.Cliente.ViewModels
{
    public class PagosViewModel : BaseViewModel
    {
        private readonly IFormaPagoService formaPagoService;
        private readonly IClientesService clientesService;
        private string iconServicio { get; set; }
        public string IconServicio
        {
            get { return iconServicio; }
            set
            {
                iconServicio = value;
                SetPropertyChanged(nameof(IconServicio));
            }
        }

        private string nombreServicio { get; set; }
        public string NombreServicio
        {
            get { return nombreServicio; }
            set
            {
                nombreServicio = value;
                SetPropertyChanged(nameof(NombreServicio));
            }
        }

        private string descripcionServicio { get; set; }
        public string DescripcionServicio
        {
            get { return descripcionServicio; }
            set
            {
                descripcionServicio = value;
                SetPropertyChanged(nameof(DescripcionServicio));
            }
        }

        /// <summary>
        /// Each read of the property creates a new Command that pushes a fresh FormasPagoPage.
        /// </summary>
        public Command FormasDePagoCommand => new Command(async () => await App.MasterDetail.Detail.Navigation.PushAsync(new FormasPagoPage()));

        /// <summary>
        /// Image resource names; the suspended state reuses the cancelled icon.
        /// </summary>
        private const string ICON_SERVICIO_ACTIVO = "icon_servicio_activo";
        private const string ICON_SERVICIO_CANCELADO = "icon_servicio_cancelado";

        public PagosViewModel(IFormaPagoService formaPagoService, IClientesService clientesService)
        {
            this.formaPagoService = formaPagoService;
            this.clientesService = clientesService;
        }

        public async Task ObtenerServicioAsync()
        {
            try
            {
                using (new Busy(this))
                {
                    // Uses the GUID saved in Settings, so a missing value is passed to the service
                    // as is.
                    var resulServicio = await clientesService.ObtenerServicioClienteAsync(Settings.GuidCliente, CancellationToken);
                    if (resulServicio.ProcesoExitoso)
                    {
                        // Vigente fills two placeholders (plan name and end date); Cancelado and
                        // Suspendido fill one (end date).
                        switch (resulServicio.Dato.ServicioEstado)
                        {
                            case ServicioEstados.Vigente:
                                IconServicio = ICON_SERVICIO_ACTIVO;
                                NombreServicio = AppResources.ServicioActivo;
                                // Needs Dato.TipoPlan to be non-null. The "dd/MM/yyyy" format puts
                                // the day first, and the "/" is replaced by the current culture's
                                // date separator.
                                DescripcionServicio = string.Format(AppResources.ServicioDescripcionActivo, resulServicio.Dato.TipoPlan.NombrePlan, resulServicio.Dato.VigenciaFinal.ToString("dd/MM/yyyy"));
                                break;
                            case ServicioEstados.Cancelado:
                                IconServicio = ICON_SERVICIO_CANCELADO;
                                NombreServicio = AppResources.ServicioCancelado;
                                DescripcionServicio = string.Format(AppResources.ServicioDescripcionCancelado, resulServicio.Dato.VigenciaFinal.ToString("dd/MM/yyyy"));
                                break;
                            case ServicioEstados.Suspendido:
                                IconServicio = ICON_SERVICIO_CANCELADO;
                                NombreServicio = AppResources.ServicioSuspendido;
                                DescripcionServicio = string.Format(AppResources.ServicioDescripcionSuspendido, resulServicio.Dato.VigenciaFinal.ToString("dd/MM/yyyy"));
                                break;
                            // Clears every field so values from an earlier call do not linger for
                            // an unrecognized state.
                            default:
                                NombreServicio = string.Empty;
                                IconServicio = string.Empty;
                                DescripcionServicio = string.Empty;
                                break;
                        }
                    }
                    else
                    {
                        // On failure the three display properties keep whatever they held before.
                        await App.NotificationService.MostrarAlertaAsync(AppResources.TituloNotificacion, resulServicio.Mensaje);
                    }
                }
            }
            catch (ServiceConectivityException ex)
            {
                await App.NotificationService.MostrarAlertaAsync(AppResources.TituloNotificacion, AppResources.SinConexionRed);
            }
            catch (CancelTaskException ex)
            { }
            catch (Exception ex)
            {
                // Unexpected errors show the raw exception message; cancellation above ends
                // silently.
                await App.NotificationService.MostrarAlertaAsync(AppResources.TituloNotificacion, ex.Message);
            }
        }
    }
}
