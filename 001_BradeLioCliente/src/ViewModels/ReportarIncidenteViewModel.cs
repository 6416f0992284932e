/*
 * Sends an incident report for one movement. The command builds a ReporteSiniestroDTO from
 * GuidReporte, TipoAlertaReporte, Motivo, Descripcion and the client guid in Settings, then passes
 * it to the service. The caller must set GuidReporte and TipoAlertaReporte first. On success the
 * command confirms, sets Settings.SeReportoSiniestro and navigates back.
 */
using System;
using System.Threading.Tasks;
using System.Windows.Input;
using BradeLio.Cliente.Exceptions;
using BradeLio.Cliente.Helpers;
using BradeLio.Cliente.Helpers.Base;
using BradeLio.Cliente.Models.Enumerators;
using BradeLio.Cliente.Models.Objetos;
using BradeLio.Cliente.Resources;
using BradeLio.Cliente.Services.Siniestros;
using Xamarin.Forms;

namespace BradeLio.Cliente.ViewModels
{
    public class ReportarIncidenteViewModel : BaseViewModel
    {
        #region Variables

        private readonly ISiniestrosService siniestroService;

        #endregion

        #region Atributos

        private string motivo { get; set; }
        public string Motivo
        {
            get { return motivo; }
            set { motivo = value; SetPropertyChanged(); }
        }

        private string descripcion { get; set; }
        public string Descripcion
        {
            get { return descripcion; }
            set { descripcion = value; SetPropertyChanged(); }
        }

        /// <summary>
        /// A new Command is built on every read of this property, and each one runs
        /// EnviarReporteSiniestroAsync.
        /// </summary>
        public ICommand EnviarReporteSiniestroCommand => new Command(async () => await EnviarReporteSiniestroAsync());
        public Guid GuidReporte { get; set; }
        public TipoAlertaReporte TipoAlertaReporte { get; set; }

        #endregion

        #region Constructor

        public ReportarIncidenteViewModel(ISiniestrosService siniestroService)
        {
            this.siniestroService = siniestroService;
        }

        #endregion

        #region Métodos

        async Task EnviarReporteSiniestroAsync()
        {
            using (new Busy(this))
            {
                // Failures do not leave the page. A connectivity exception shows the no-network
                // alert, a CancelTaskException only refreshes the list through
                // DetalleReporteViewModel.RefrescarLista when it is set, and any other exception
                // shows its message.
                try
                {
                    var siniestro = new ReporteSiniestroDTO
                    {
                        GuidMovimiento = GuidReporte,
                        GuidCliente = Settings.GuidCliente,
                        Tipo = TipoAlertaReporte,
                        MotivoInconformidad = Motivo,
                        Incidente = Descripcion
                    };

                    var resultado = await siniestroService.CrearSiniestroAsync(siniestro, CancellationToken);
                    // On failure the alert text comes from resultado.Dato.Mensaje.
                    // Settings.SeReportoSiniestro is set only after the success alert has been
                    // awaited.
                    if (resultado.ProcesoExitoso)
                    {
                        await App.NotificationService.MostrarAlertaAsync(AppResources.TituloNotificacion, AppResources.MensajeReporteEnviado);
                        Settings.SeReportoSiniestro = true;
                        // For an Alerta report the page below this one is removed first, so two
                        // screens close; any other type pops only this page. The Count - 2 index
                        // expects at least two pages on the stack.
                        if (siniestro.Tipo == TipoAlertaReporte.Alerta)
                            App.MasterDetail.Detail.Navigation.RemovePage(App.MasterDetail.Detail.Navigation.NavigationStack[App.MasterDetail.Detail.Navigation.NavigationStack.Count - 2]);
                        await App.MasterDetail.Detail.Navigation.PopAsync();
                    }
                    else
                        await App.NotificationService.MostrarAlertaAsync(AppResources.TituloNotificacion, resultado.Dato.Mensaje);
                }
                catch (ServiceConectivityException)
                {
                    await App.NotificationService.MostrarAlertaAsync(AppResources.TituloNotificacion, AppResources.SinConexionRed);
                }
                catch (CancelTaskException)
                {
                    DetalleReporteViewModel.RefrescarLista?.Invoke();
                }
                catch (Exception ex)
                {
                    await App.NotificationService.MostrarAlertaAsync(AppResources.TituloNotificacion, ex.Message);
                }
            }
        }

        #endregion
    }
}
