/*
 * Backs the home screen. It loads the client's included and monitored services and turns them into
 * a completed-of-total summary. When that succeeds, it also loads the home counters and the credit
 * report into bindable properties. The other members are navigation commands that push pages onto
 * the detail navigation stack of App.MasterDetail, plus one that opens a tel: URI. The page must
 * call the public ObtenerDetalleServiciosClienteAsync to fill the data; until then the data
 * properties hold their defaults.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using BradeLio.Cliente.Exceptions;
using BradeLio.Cliente.Helpers.Base;
using BradeLio.Cliente.Models.Enumerators;
using BradeLio.Cliente.Models.Objetos;
using BradeLio.Cliente.Models.Services;
using BradeLio.Cliente.Resources;
using BradeLio.Cliente.Services.Clientes;
using BradeLio.Cliente.Services.ReporteCredito;
using BradeLio.Cliente.Views;
using Xamarin.Forms;

namespace BradeLio.Cliente.ViewModels
{
    public class InicioViewModel : BaseViewModel
    {
        /// <summary>
        /// Both services are supplied by the constructor and are used only by
        /// ObtenerDetalleServiciosClienteAsync.
        /// </summary>
        private readonly IClientesService clientesService;
        private readonly IReporteCreditoService reporteCreditoService;

        /// <summary>
        /// This is a tel: URI, so Device.OpenUri hands it to the platform's dialer rather than a
        /// browser.
        /// </summary>
        private const string TELEFONO = "tel:018005550100";

        public ICommand ReactivarServicioCommand
        {
            get
            {
                // Like every command here, the getter returns a new Command on each read, and the
                // awaited navigation methods have no error handling of their own.
                return new Command(async () => await ReactivarServicioAsync());
            }
        }

        public ICommand IrAlertasCommand
        {
            get
            {
                // Alerts and notifications share one page; the AlertasTabOpcion argument chooses
                // which tab it opens on.
                return new Command(async () => await IrAlertasNotificacionesAsync(AlertasTabOpcion.Alertas));
            }
        }

        public ICommand IrNotificacionesCommand
        {
            get
            {
                return new Command(async () => await IrAlertasNotificacionesAsync(AlertasTabOpcion.Notificaciones));
            }
        }

        public ICommand IrSiniestrosCommand
        {
            get
            {
                return new Command(async () => await IrSiniestrosAsync());
            }
        }

        public ICommand IrMiCarteraCommand
        {
            get
            {
                return new Command(async () => await IrMiCarteraAsync());
            }
        }

        public ICommand IrPreguntasFrecuentesCommand
        {
            get
            {
                return new Command(async () => await IrPreguntasFrecuentesAsync());
            }
        }

        public ICommand IrReporteCreditoCommand
        {
            get
            {
                return new Command(async () => await IrReporteCreditoAsync());
            }
        }

        public ICommand IrChatCommand
        {
            get
            {
                return new Command(async () => await IrChatAsync());
            }
        }

        public ICommand IrMiPerfilCommand
        {
            get
            {
                return new Command(async () => await IrMiPerfilAsync());
            }
        }

        public ICommand IrDetallePlanCommand
        {
            get
            {
                return new Command(async () => await IrDetallePlanAsync());
            }
        }

        public ICommand LlamarCommand
        {
            get
            {
                return new Command(() => Llamar());
            }
        }

        private ServiciosIncluidosDTO detalleServiciosCliente { get; set; }
        public ServiciosIncluidosDTO DetalleServiciosCliente
        {
            get { return detalleServiciosCliente; }
            set
            {
                detalleServiciosCliente = value;
                SetPropertyChanged("DetalleServiciosCliente");
            }
        }

        private string serviciosPlanCliente { get; set; }
        public string ServiciosPlanCliente
        {
            get { return serviciosPlanCliente; }
            set
            {
                serviciosPlanCliente = value;
                SetPropertyChanged("ServiciosPlanCliente");
            }
        }

        private bool serviciosCompletos { get; set; }
        public bool ServiciosCompletos
        {
            get { return serviciosCompletos; }
            set
            {
                serviciosCompletos = value;
                SetPropertyChanged("ServiciosCompletos");
            }
        }

        private ContadoresHomeDTO contadoresHome { get; set; }
        public ContadoresHomeDTO ContadoresHome
        {
            get { return contadoresHome; }
            set
            {
                contadoresHome = value;
                SetPropertyChanged("ContadoresHome");
            }
        }

        private ServicioEstados estadoServicio { get; set; }
        public ServicioEstados EstadoServicio
        {
            get { return estadoServicio; }
            set
            {
                estadoServicio = value;
                SetPropertyChanged("EstadoServicio");
            }
        }

        private bool accesoMiCartera { get; set; }
        public bool AccesoMiCartera
        {
            get { return accesoMiCartera; }
            set
            {
                accesoMiCartera = value;
                SetPropertyChanged("AccesoMiCartera");
            }
        }

        private bool accesoReporte { get; set; }
        public bool AccesoReporte
        {
            get { return accesoReporte; }
            set
            {
                accesoReporte = value;
                SetPropertyChanged("AccesoReporte");
            }
        }

        private string saludo { get; set; }
        public string Saludo
        {
            get { return saludo; }
            set
            {
                saludo = value;
                SetPropertyChanged("Saludo");
            }
        }

        private bool reporteGenerado { get; set; }
        public bool ReporteGenerado
        {
            get { return reporteGenerado; }
            set
            {
                reporteGenerado = value;
                SetPropertyChanged("ReporteGenerado");
            }
        }

        public ReporteCreditoDTO reporte { get; set; }
        public ReporteCreditoDTO Reporte
        {
            get
            {
                return reporte;
            }
            set
            {
                reporte = value;
                // The backing member reporte is itself public, so assigning it directly skips the
                // change notification raised here.
                SetPropertyChanged("Reporte");
            }
        }

        public InicioViewModel(IClientesService clientesService, IReporteCreditoService reporteCreditoService)
        {
            this.clientesService = clientesService;
            this.reporteCreditoService = reporteCreditoService;
        }

        public async Task ObtenerDetalleServiciosClienteAsync()
        {
            // Busy wraps the whole try, so an alert from the catch blocks is shown while the view
            // model is still busy.
            using (new Busy(this))
            {
                try
                {
                    // Every call passes the view model's CancellationToken, and a cancellation
                    // caught as CancelTaskException is dropped below without an alert.
                    ResultadoServicio<ServiciosIncluidosDTO> resultado = await clientesService.ObtenerServiciosIncuidosClienteAsync(CancellationToken);

                    // A failed or empty result leaves every property untouched and skips the
                    // counters and report requests entirely.
                    if (resultado.ProcesoExitoso && resultado.Dato != null)
                    {
                        DetalleServiciosCliente = resultado.Dato;
                        // Only active entries count as completed. For example, 3 monitored with 2
                        // active and 4 included with 4 active give completados 6 and total 7, so
                        // ServiciosCompletos is false and the label is formatted with 6 and 7. Two
                        // empty lists give 0 and 0, which counts as complete.
                        int completados = resultado.Dato.ServiciosMonitoreados.Count(x => x.Activo) + resultado.Dato.ServiciosIncluidos.Count(x => x.Activo);
                        int total = resultado.Dato.ServiciosMonitoreados.Count + resultado.Dato.ServiciosIncluidos.Count;
                        ServiciosCompletos = total == completados;
                        ServiciosPlanCliente = string.Format(AppResources.EtiquetaHomeServiciosPlan, completados, total);

                        // The counters request runs only after a successful services result, and
                        // if it fails the previous ContadoresHome stays without an alert.
                        ResultadoServicio<ContadoresHomeDTO> resultadoContadores = await clientesService.ObtenerContadoresDelHomeAsync(CancellationToken);

                        if (resultadoContadores.ProcesoExitoso && resultadoContadores.Dato != null)
                        {
                            ContadoresHome = resultadoContadores.Dato;
                        }

                        ResultadoServicio<ReporteCreditoDTO> resultadoReporte = await reporteCreditoService.ObtenerReporteAsync(CancellationToken);
                        // ReporteGenerado follows the success flag, while Reporte is updated
                        // whenever data arrives, even with ProcesoExitoso false; a null Dato keeps
                        // the earlier report.
                        ReporteGenerado = resultadoReporte.ProcesoExitoso;
                        if (resultadoReporte.Dato != null)
                        {
                            Reporte = resultadoReporte.Dato;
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
                    // There is no separate ServiceAuthenticationException handler here, so such
                    // errors reach this general catch and show their Message.
                    await App.NotificationService.MostrarAlertaAsync(AppResources.TituloNotificacion, ex.Message);
                }
            }
        }

        /// <summary>
        /// This pushes rather than replaces, so back navigation returns to the home page; the side
        /// menu instead routes through App.EstablecerPaginaRaizAsync.
        /// </summary>
        private async  Task IrAlertasNotificacionesAsync(AlertasTabOpcion opcion)
        {
            await App.MasterDetail.Detail.Navigation.PushAsync(new ConsultaNotificacionesGeneralesPage(opcion));
        }

        private async Task IrSiniestrosAsync()
        {
            await App.MasterDetail.Detail.Navigation.PushAsync(new SiniestrosPage());
        }

        private async Task IrMiCarteraAsync()
        {
            await App.MasterDetail.Detail.Navigation.PushAsync(new MiCarteraPage());
        }

        private async Task IrPreguntasFrecuentesAsync()
        {
            await App.MasterDetail.Detail.Navigation.PushAsync(new PreguntasFrecuentesPage());
        }

        private async Task IrReporteCreditoAsync()
        {
            // When AccesoReporte is false, the command does nothing and shows no message to the
            // user.
            if (AccesoReporte)
            {
                await App.MasterDetail.Detail.Navigation.PushAsync(new ReporteCreditoPage());
            }
        }

        private async Task IrChatAsync()
        {
            await App.MasterDetail.Detail.Navigation.PushAsync(new ChatPage());
        }

        private async Task IrMiPerfilAsync()
        {
            // The profile entry opens ProtecionWEPIDPage, the same page the side menu uses for Mi
            // perfil.
            await App.MasterDetail.Detail.Navigation.PushAsync(new ProtecionWEPIDPage());
        }

        private void Llamar()
        {
            // A new Uri is built from the constant on each call, and the platform decides what
            // handles it.
            Device.OpenUri(new Uri(TELEFONO));
        }

        private async Task IrDetallePlanAsync()
        {
            await App.MasterDetail.Detail.Navigation.PushAsync(new DetallePlanPage());
        }

        public async Task ReactivarServicioAsync()
        {
            // Public so the page can also call it directly, not only through
            // ReactivarServicioCommand.
            await App.MasterDetail.Detail.Navigation.PushAsync(new SeleccionarPlanReactivarPage());
        }
    }
}
