/*
 * Loads the user's credit report history into a bound collection and opens the detail page for a
 * chosen report. ObtenerReportesAsync refills the collection from the service data, or alerts with
 * the service message on failure. VerDetalleAsync only navigates.
 */
using System;
using System.Threading.Tasks;
using BradeLio.Cliente.Controls;
using BradeLio.Cliente.Exceptions;
using BradeLio.Cliente.Helpers.Base;
using BradeLio.Cliente.Models.Objetos;
using BradeLio.Cliente.Resources;
using BradeLio.Cliente.Services.ReporteCredito;
using BradeLio.Cliente.Views;
using Xamarin.Forms;

namespace BradeLio.Cliente.ViewModels
{
    public class ConsultaHistoricoReportesViewModel : BaseViewModel
    {
        #region PROPIEDADES Y VARIABLES

        private readonly IReporteCreditoService reporteCreditoService;
        /// <summary>
        /// Created once in the constructor and refilled through ClearAndAddRange, so bindings keep
        /// pointing at the same collection instance across reloads.
        /// </summary>
        public CustomCollection<ReporteCreditoDTO> ListaReportes { get; set; }

        #endregion

        public ConsultaHistoricoReportesViewModel(IReporteCreditoService reporteCreditoService)
        {
            this.reporteCreditoService = reporteCreditoService;
            ListaReportes = new CustomCollection<ReporteCreditoDTO>();
        }

        #region METODOS
        /// <summary>
        /// Obtiene lista de reportes de credito
        /// </summary>
        /// <returns>The reportes async.</returns>
        public async Task ObtenerReportesAsync()
        {
            try
            {
                using (new Busy(this))
                {
                    var result = await reporteCreditoService.ObtenerListaReportesAsync(CancellationToken);

                    // A null result, or a successful one with null data, shows nothing at all,
                    // and the existing list stays as it is.
                    if (result != null)
                    {
                        // Example: ProcesoExitoso true with three items hands those three to
                        // ClearAndAddRange; ProcesoExitoso false shows Mensaje and leaves the list
                        // untouched.
                        if (result.ProcesoExitoso && result.Datos != null)
                        {
                            ListaReportes.ClearAndAddRange(result.Datos);
                        }
                        else if (!result.ProcesoExitoso)
                        {
                            await App.NotificationService.MostrarAlertaAsync(AppResources.TituloNotificacion, result.Mensaje);
                        }
                    }
                }
            }
            catch (ServiceConectivityException)
            {
                // On connectivity or other failures the user gets an alert and the list keeps its
                // previous content; cancellation ends silently.
                await App.NotificationService.MostrarAlertaAsync(AppResources.TituloNotificacion, AppResources.SinConexionRed);
            }
            catch (CancelTaskException)
            {
                //Cancelo la task general
            }
            catch (Exception ex)
            {
                await App.NotificationService.MostrarAlertaAsync(AppResources.TituloNotificacion, ex.Message);
            }
        }

        public async Task VerDetalleAsync(ReporteCreditoDTO reporte)
        {
            // Has no Busy scope or error handling; the chosen DTO instance is passed straight to
            // the detail page.
            await App.MasterDetail.Detail.Navigation.PushAsync(new DetalleReportePage(reporte));
        }

        #endregion
    }
}
