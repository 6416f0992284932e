/*
 * Drives the detail screen of a credit alert. The page assigns Alerta, then calls
 * ObtenerDetalleCiberAlertaAsync, which fills DescripcionAlerta and SolucionAlerta from the
 * notifications service. The report command opens a ReportarIncidentePage for the same alert. Both
 * paths read Alerta.GuidAlertaCredito, so Alerta has to be assigned before either one runs.
 */
using BradeLio.Cliente.Exceptions;
using BradeLio.Cliente.Helpers;
using BradeLio.Cliente.Helpers.Base;
using BradeLio.Cliente.Models.Enumerators;
using BradeLio.Cliente.Models.Objetos;
using BradeLio.Cliente.Resources;
using BradeLio.Cliente.Services.Notificaciones;
using BradeLio.Cliente.Views;
using System;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;

namespace BradeLio.Cliente.ViewModels
{
    public class DetalleAlertaViewModel : BaseViewModel
    {
        #region Properties

        private readonly INotificacionesService notificacionesService;

        private AlertaCreditoDTO alerta { get; set; }
        public AlertaCreditoDTO Alerta { get => alerta; set { alerta = value; SetPropertyChanged(nameof(Alerta)); } }

        private string descripcionAlerta { get; set; }
        public string DescripcionAlerta { get => descripcionAlerta; set { descripcionAlerta = value; SetPropertyChanged(nameof(DescripcionAlerta)); } }

        private string solucionAlerta { get; set; }
        public string SolucionAlerta { get => solucionAlerta; set { solucionAlerta = value; SetPropertyChanged(nameof(SolucionAlerta)); } }
        #endregion

        #region Commands
        /// <summary>
        /// The expression body builds a new Command each time the property is read.
        /// </summary>
        public ICommand ReportarAlertaCommand => new Command(async () => await ReportarAlertaAsync());
        #endregion

        #region Constructor

        public DetalleAlertaViewModel(INotificacionesService notificacionesService)
        {
            this.notificacionesService = notificacionesService;
        }

        #endregion

        #region Methods

        private async Task ReportarAlertaAsync()
        {
            // The title joins the resource text, " de " and the alert type lowercased with the
            // current culture; for a type "Fraude" it ends in " de fraude".
            var titulo = AppResources.MotivoIncidenciaAlerta + " de " + Alerta.TipoAlertasCredito.TipoAlerta.ToLower();
            // The report is tagged TipoAlertaReporte.Alerta and keyed by the alert's GUID, and the
            // page is pushed onto the detail navigation stack.
            await App.MasterDetail.Detail.Navigation.PushAsync(new ReportarIncidentePage(Alerta.GuidAlertaCredito, TipoAlertaReporte.Alerta, titulo));
        }

        public async Task ObtenerDetalleCiberAlertaAsync()
        {
            using (new Busy(this))
            {
                // A connectivity failure shows the fixed no-network text, a CancelTaskException is
                // swallowed with no message, and any other exception shows its own Message. All
                // three handlers run inside the Busy scope, so Busy is disposed only after the
                // alert call returns.
                try
                {
                    var respuesta = await notificacionesService.ObtenerDetalleCiberAlertaAsync(Alerta.GuidAlertaCredito, CancellationToken);
                    // On an unsuccessful answer nothing is shown, and both texts keep their
                    // earlier values.
                    if (respuesta.ProcesoExitoso)
                    {
                        DescripcionAlerta = respuesta.Dato.Descripcion;
                        SolucionAlerta = respuesta.Dato.Solucion;
                    }
                }
                catch (ServiceConectivityException ex)
                {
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
        #endregion
    }
}
