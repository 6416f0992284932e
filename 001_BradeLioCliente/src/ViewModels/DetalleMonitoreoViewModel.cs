/*
 * Backs the monitoring detail screen. It loads compromised email or user account data into a list
 * and decides from that data whether recommendations show. It fills a fixed two-slide carousel and
 * opens the incident report page for the current credit alert. The caller must set Alerta before
 * ReportarAlertaAsync, which reads the alert's type to build the report's detail text.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

using Xamarin.Forms;

using BradeLio.Cliente.Exceptions;
using BradeLio.Cliente.Helpers.Base;
using BradeLio.Cliente.Models.Objetos;
using BradeLio.Cliente.Models.Services;
using BradeLio.Cliente.Services.Monitoreo;
using BradeLio.Cliente.Resources;
using BradeLio.Cliente.Views;
using BradeLio.Cliente.Controls;

namespace BradeLio.Cliente.ViewModels
{
    public class DetalleMonitoreoViewModel : BaseViewModel
    {
        #region PROPIEDADES Y VARIABLES

        private readonly IMonitoreoService monitoreoService;
        /// <summary>
        /// Both collections are created in the constructor and refilled through ClearAndAddRange
        /// rather than replaced, so bindings keep the same instances.
        /// </summary>
        public CustomCollection<OpcionMenuDTO> CarouselLista { get; set; }
        public CustomCollection<CorreoVerificadoDTO> ListaCorreosVerificados { get; set; }

        private bool mostrarRecomendaciones { get; set; }
        public bool MostrarRecomendaciones
        {
            get { return mostrarRecomendaciones; }
            set
            {
                mostrarRecomendaciones = value;
                SetPropertyChanged(nameof(MostrarRecomendaciones));
            }
        }

        private AlertaCreditoDTO alerta { get; set; }
        public AlertaCreditoDTO Alerta
        {
            get { return alerta; }
            set
            {
                alerta = value;
                SetPropertyChanged(nameof(Alerta));
            }
        }

        #endregion

        public DetalleMonitoreoViewModel(IMonitoreoService monitoreoService)
        {
            this.monitoreoService = monitoreoService;
            ListaCorreosVerificados = new CustomCollection<CorreoVerificadoDTO>();
            CarouselLista = new CustomCollection<OpcionMenuDTO>();
        }

        #region METODOS

        /// <summary>
        /// Obtiene la información relacionada a cuentas de correo y/o usuario comprometida
        /// </summary>
        /// <returns>The cuentas correo async.</returns>
        public async Task ObtenerCuentasCorreoAsync()
        {
            // The outer Busy scope also spans the catch alerts, while the inner one ends before
            // any catch runs.
            using (new Busy(this))
            {
                try
                {
                    using (new Busy(this))
                    {
                        var result = await monitoreoService.ObtenerInformacionComprometidaAsync(CancellationToken);

                        // The list is refilled only on a successful result with data; otherwise it
                        // keeps its previous items.
                        if (result.ProcesoExitoso && result.Datos != null)
                        {
                            ListaCorreosVerificados.ClearAndAddRange(result.Datos);
                        }
                        // MostrarRecomendaciones follows Datos alone, whatever ProcesoExitoso
                        // says: two entries show the recommendations, while null or empty data
                        // hides them.
                        MostrarRecomendaciones = result.Datos != null && result.Datos.Count > 0 ? true : false;
                    }
                }
                catch (ServiceConectivityException)
                {
                    // Connection failures and other exceptions alert and leave the list and
                    // MostrarRecomendaciones unchanged; cancellation is silent.
                    await App.NotificationService.MostrarAlertaAsync(AppResources.TituloNotificacion, AppResources.SinConexionRed);
                    return;
                }
                catch (CancelTaskException)
                {
                    //Cancelo la task general
                }
                catch (Exception ex)
                {
                    await App.NotificationService.MostrarAlertaAsync(AppResources.TituloNotificacion, ex.Message);
                    return;
                }
            }
        }

        public async Task ReportarAlertaAsync()
        {
            // Example: if TipoAlerta is "Consulta", the detail is MotivoIncidenciaAlerta followed
            // by " de consulta"; ToLower uses the current culture. Alerta and its
            // TipoAlertasCredito must not be null, and nothing here catches an exception.
            var detalle = AppResources.MotivoIncidenciaAlerta + " de " + Alerta.TipoAlertasCredito.TipoAlerta.ToLower();
            // Passes the alert's GUID, with TipoAlertaReporte.Alerta as the kind of report,
            // together with the built detail text.
            await App.MasterDetail.Detail.Navigation.PushAsync(new ReportarIncidentePage(Alerta.GuidAlertaCredito, Models.Enumerators.TipoAlertaReporte.Alerta, detalle));
        }

        /// <summary>
        /// Permite cargar los sliders informativos de la sección de detalle
        /// </summary>
        public void ObtenerSliders()
        {
            // The slide data is fixed in code, ids 0 and 1 with their icon resource names, so
            // nothing is fetched and no Busy scope is needed.
            var result = new List<OpcionMenuDTO>
            {
                new OpcionMenuDTO
                {
                    Id = 0,
                    Icono = "slider_alerta_01"
                },
                new OpcionMenuDTO
                {
                    Id = 1,
                    Icono = "slider_alerta_02"
                }
            };
            // Fills the carousel collection created in the constructor, so the bound view keeps
            // the same instance.
            CarouselLista.ClearAndAddRange(result);
        }

        #endregion
    }
}
