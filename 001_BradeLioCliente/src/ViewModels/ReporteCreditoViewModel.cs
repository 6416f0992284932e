/*
 * Drives the credit report screen. ObtenerInformacionClienteAsync loads the client and copies its
 * ClaveOperacion into Settings. Only when the address is complete does it call
 * ObtenerReporteAsync, which either fills Reporte and the chart URL or shows when a report can
 * next be requested. SolicitaReporteCreditoConNipAsync sends TextoConfirma and, on success,
 * reloads the report and asks the page to draw its chart. The option list built in the constructor
 * maps by Id onto the pages opened by OpcionSeleccionadaTapAsync.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Windows.Input;
using BradeLio.Cliente.Exceptions;
using BradeLio.Cliente.Helpers;
using BradeLio.Cliente.Helpers.Base;
using BradeLio.Cliente.Helpers.Configuracion;
using BradeLio.Cliente.Models.Objetos;
using BradeLio.Cliente.Resources;
using BradeLio.Cliente.Services.Clientes;
using BradeLio.Cliente.Services.ReporteCredito;
using BradeLio.Cliente.Views;
using Xamarin.Forms;

namespace BradeLio.Cliente.ViewModels
{
    public class ReporteCreditoViewModel : BaseViewModel
    {
        #region "Constantes"

        private const string ICONO_FLECHA_AZUL = "flecha_menu";
        private const string ICONO_FLECHA_BLANCA = "icon_flecha_blanca";

        #endregion

        #region Variables

        private readonly IReporteCreditoService reporteCreditoService;
        private readonly IClientesService clientesService;

        #endregion

        #region Atributos

        private bool perfilCompletado { get; set; }
        public bool PerfilCompletado
        {
            get { return perfilCompletado; }
            set { perfilCompletado = value; SetPropertyChanged(); }
        }

        private bool procesoCompletado { get; set; }
        public bool ProcesoCompletado
        {
            get { return procesoCompletado; }
            set { procesoCompletado = value; SetPropertyChanged(); }
        }

        private bool generarReporteVisible { get; set; }
        public bool GenerarReporteVisible
        {
            get { return generarReporteVisible; }
            set { generarReporteVisible = value; SetPropertyChanged(); }
        }

        private bool ingresarClaveVisible { get; set; }
        public bool IngresarClaveVisible
        {
            get { return ingresarClaveVisible; }
            set { ingresarClaveVisible = value; SetPropertyChanged(); }
        }

        private string textoConfirma { get; set; }
        public string TextoConfirma
        {
            get { return textoConfirma; }
            set { textoConfirma = value; SetPropertyChanged(); }
        }

        private bool reporteGenerado { get; set; }
        public bool ReporteGenerado
        {
            get { return reporteGenerado; }
            set { reporteGenerado = value; SetPropertyChanged(); }
        }

        private string etiquetaReporteNoGenerado { get; set; }
        public string EtiquetaReporteNoGenerado
        {
            get { return etiquetaReporteNoGenerado; }
            set { etiquetaReporteNoGenerado = value; SetPropertyChanged(); }
        }

        private string etiquetaFechaReporteNoGenerado { get; set; }
        public string EtiquetaFechaReporteNoGenerado
        {
            get { return etiquetaFechaReporteNoGenerado; }
            set { etiquetaFechaReporteNoGenerado = value; SetPropertyChanged(); }
        }

        private string urlGrafica { get; set; }
        public string UrlGrafica
        {
            get { return urlGrafica; }
            set { urlGrafica = value; SetPropertyChanged(); }
        }

        private ClienteGeneralDTO cliente { get; set; }
        public ClienteGeneralDTO Cliente
        {
            get { return cliente; }
            set { cliente = value; SetPropertyChanged(); }
        }

        /// <summary>
        /// This member is public as well. Writing reporte directly skips the change notification
        /// that the Reporte setter raises.
        /// </summary>
        public ReporteCreditoDTO reporte { get; set; }
        public ReporteCreditoDTO Reporte
        {
            get { return reporte; }
            set { reporte = value; SetPropertyChanged(); }
        }

        public List<OpcionMenuDTO> ListaOpcionReporte { get; set; }
        public List<OpcionListaSimple> ListaPestanias { get; set; }

        /// <summary>
        /// Each of these properties builds a new Command on every read. Showing the generate panel
        /// only sets a flag, while the key panel goes through MostrarIngresarClave.
        /// </summary>
        public ICommand MostrarGenerarReporteCommand => new Command(() => GenerarReporteVisible = true);
        public ICommand MostrarIngresarClaveCommand => new Command(() => MostrarIngresarClave());
        public ICommand IrTerminosYCondicionesCommand => new Command(async () => await IrTerminosYCondicionesAsync());

        public ICommand EditarClaveCommand => new Command(async () => await EditarClaveAsync());

        #endregion

        #region Constructor

        public ReporteCreditoViewModel(IReporteCreditoService reporteCreditoService, IClientesService clientesService)
        {
            this.reporteCreditoService = reporteCreditoService;
            this.clientesService = clientesService;
            // Reporte starts as an empty DTO, so option 1 passes a non-null object even before any
            // report loads. LlenarListasOpciones must run after both lists are created.
            Reporte = new ReporteCreditoDTO();
            ListaOpcionReporte = new List<OpcionMenuDTO>();
            ListaPestanias = new List<OpcionListaSimple>();
            LlenarListasOpciones();
        }

        #endregion

        #region Métodos

        /// <summary>
        /// Ids 1 to 4 must stay in step with the switch in OpcionSeleccionadaTapAsync. Option 1
        /// uses ICONO_FLECHA_BLANCA with the ColorFondoRow color from the application resources;
        /// options 2 to 4 use ICONO_FLECHA_AZUL. One tab is added, already selected.
        /// </summary>
        void LlenarListasOpciones()
        {
            ListaOpcionReporte.Add(new OpcionMenuDTO() { Id = 1, Nombre = "Ver detalle completo", Icono = ICONO_FLECHA_BLANCA, ColorFondo = (Color)Application.Current.Resources["ColorFondoRow"] });
            ListaOpcionReporte.Add(new OpcionMenuDTO() { Id = 2, Nombre = "Consultar histórico de reportes", Icono = ICONO_FLECHA_AZUL });
            ListaOpcionReporte.Add(new OpcionMenuDTO() { Id = 3, Nombre = "¿Cómo me ayuda mi score?", Icono = ICONO_FLECHA_AZUL });
            ListaOpcionReporte.Add(new OpcionMenuDTO() { Id = 4, Nombre = "¿Qué es el Score?", Icono = ICONO_FLECHA_AZUL });
            ListaPestanias.Add(new OpcionListaSimple() { Id = 1, Descripcion = "CÍRCULO DE CRÉDITO", Seleccionada = true });
        }

        public async Task ObtenerInformacionClienteAsync()
        {
            // Connectivity failures show the no-network alert, a CancelTaskException is ignored,
            // and any other exception shows its message. ObtenerReporteAsync and
            // SolicitaReporteCreditoConNipAsync follow the same pattern.
            try
            {
                using (new Busy(this))
                {
                    Cliente = await clientesService.ObtenerInformacionClienteAsync(Settings.GuidCliente, CancellationToken);
                    // Settings.ClaveOperacion is refreshed from the service on every load.
                    Settings.ClaveOperacion = Cliente.ClaveOperacion;
                    PerfilCompletado = Cliente.DireccionCompleta;
                    // With an incomplete address no report is requested, and Reporte stays as it
                    // was. ObtenerReporteAsync handles its own exceptions, so its failures never
                    // stop ProcesoCompletado from turning true. An exception in the client load
                    // itself does stop it.
                    if (PerfilCompletado)
                    {
                        await ObtenerReporteAsync();
                    }

                    ProcesoCompletado = true;
                }
            }
            catch (ServiceConectivityException)
            {
                await App.NotificationService.MostrarAlertaAsync(AppResources.TituloNotificacion, AppResources.SinConexionRed);
            }
            catch (CancelTaskException) { }
            catch (Exception ex)
            {
                await App.NotificationService.MostrarAlertaAsync(AppResources.TituloNotificacion, ex.Message);
            }
        }

        public async Task ObtenerReporteAsync()
        {
            try
            {
                // This method opens no Busy scope of its own; it runs inside the caller's scope
                // when called from the load or from the NIP request.
                var resultado = await reporteCreditoService.ObtenerReporteAsync(CancellationToken);
                // ReporteGenerado follows ProcesoExitoso even when Dato is null. A success with
                // Dato replaces Reporte, builds UrlGrafica by formatting GraficaScoreCredito with
                // the query guid and prefixing UrlAdmin, and resets
                // Settings.SeModificoInformacionCliente. A failure with Dato leaves Reporte as it
                // was and fills the not-generated labels.
                ReporteGenerado = resultado.ProcesoExitoso;
                if (resultado.Dato != null)
                {
                    if (resultado.ProcesoExitoso)
                    {
                        Reporte = resultado.Dato;
                        var concat = string.Format(Configuracion.Config.GraficaScoreCredito, resultado.Dato.GuidConsultaReporteCredito);
                        UrlGrafica = Configuracion.Config.UrlAdmin + concat;                        
                        Settings.SeModificoInformacionCliente = false;
                    }
                    else
                    {
                        // The generate panel is shown only when the service reports a report as
                        // available. The labels take MesesPrimerConsulta and FechaProximoReporte
                        // as their format arguments.
                        GenerarReporteVisible = resultado.Dato.TieneReporteDisponible;
                        EtiquetaReporteNoGenerado = string.Format(AppResources.EtiquetaReporteNoGenerado, resultado.Dato.MesesPrimerConsulta);
                        EtiquetaFechaReporteNoGenerado = string.Format(AppResources.EtiquetaFechaReporteNoGenerado, resultado.Dato.FechaProximoReporte);
                    }
                }
                else
                {
                    // A null Dato shows resultado.Mensaje whether or not the process succeeded.
                    await App.NotificationService.MostrarAlertaAsync(AppResources.TituloNotificacion, resultado.Mensaje);
                }
            }
            catch (ServiceConectivityException)
            {
                await App.NotificationService.MostrarAlertaAsync(AppResources.TituloNotificacion, AppResources.SinConexionRed);
            }
            catch (CancelTaskException) { }
            catch (Exception ex)
            {
                await App.NotificationService.MostrarAlertaAsync(AppResources.TituloNotificacion, ex.Message);
            }
        }

        /// <summary>
        /// Any value other than 1 to 4 does nothing. Option 1 passes the current Reporte to the
        /// detail page.
        /// </summary>
        public async Task OpcionSeleccionadaTapAsync(int opcion)
        {
            switch (opcion)
            {
                case 1:
                    await App.MasterDetail.Detail.Navigation.PushAsync(new DetalleReportePage(Reporte));
                    break;
                case 2:
                    await App.MasterDetail.Detail.Navigation.PushAsync(new ConsultaHistoricoReportesPage());
                    break;
                case 3:
                    await App.MasterDetail.Detail.Navigation.PushAsync(new DetalleScorePage());
                    break;
                case 4:
                    await App.MasterDetail.Detail.Navigation.PushAsync(new QueEsScorePage());
                    break;
            }
        }

        public async Task SolicitaReporteCreditoConNipAsync()
        {
            try
            {
                using (new Busy(this))
                {
                    // Only the confirmation text typed by the user is sent.
                    var obj = new VerificaNipDTO
                    {
                        TextoConfirma = TextoConfirma,                        
                    };

                    var resultado = await reporteCreditoService.SolicitaReporteCreditoConNipAsync(obj, CancellationToken);
                    if (resultado.ProcesoExitoso)
                    {
                        // Both panels are hidden before reloading. The report is reloaded before
                        // the success alert and before CrearGraficaAction runs, so the chart is
                        // drawn with the new UrlGrafica. On failure the alert text comes from
                        // resultado.Dato.Mensaje.
                        GenerarReporteVisible = false;
                        IngresarClaveVisible = false;
                        await ObtenerReporteAsync();
                        await App.NotificationService.MostrarAlertaAsync(AppResources.TituloNotificacion, AppResources.MensajeReporteGenerado);
                        ReporteCreditoPage.CrearGraficaAction?.Invoke();
                    }
                    else
                    {
                        await App.NotificationService.MostrarAlertaAsync(AppResources.TituloNotificacion, resultado.Dato.Mensaje);
                    }

                    // The typed text is cleared after both success and failure, but an exception
                    // skips this line and keeps the text.
                    TextoConfirma = string.Empty;
                }
            }
            catch (ServiceConectivityException)
            {
                await App.NotificationService.MostrarAlertaAsync(AppResources.TituloNotificacion, AppResources.SinConexionRed);
            }
            catch (CancelTaskException) { }
            catch (Exception ex)
            {
                await App.NotificationService.MostrarAlertaAsync(AppResources.TituloNotificacion, ex.Message);
            }
        }

        async Task IrTerminosYCondicionesAsync()
        {
            await App.MasterDetail.Detail.Navigation.PushAsync(new TerminosYCondicionesPage());
        }

        async Task EditarClaveAsync()
        {
            using (new Busy(this))
            {
                // Does nothing if Cliente has not loaded yet.
                if (Cliente == null)
                {
                    return;
                }

                // A client that already has an operation key goes to ClaveOperacionPage; a client
                // without one goes to EditarClaveOperacionPage.
                if (Cliente.TieneClaveOperacion)
                {
                    await App.MasterDetail.Detail.Navigation.PushAsync(new ClaveOperacionPage());
                }
                else
                {
                    await App.MasterDetail.Detail.Navigation.PushAsync(new EditarClaveOperacionPage());
                }
            }
        }
       
        void MostrarIngresarClave()
        {
            IngresarClaveVisible = true;
        }

        #endregion
    }
}
