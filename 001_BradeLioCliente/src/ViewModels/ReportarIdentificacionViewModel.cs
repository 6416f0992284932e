/*
 * Lets the user report a wallet, an identification or a card as stolen or lost.
 * ObtenerMotivosReporte supplies the two reasons. A MessagingCenter message from the view selects
 * one through AsignarMotivoCancelacion, so SubscribeMotivoReporte must run before the choice and
 * UnsubscribeMotivoReporte after it. The send command combines that selection with Descripcion and
 * the guids on Reporte, picks one of three service calls, and on success asks whether to open
 * Alertas or go back.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Input;
using BradeLio.Cliente.Controls;
using BradeLio.Cliente.Exceptions;
using BradeLio.Cliente.Helpers;
using BradeLio.Cliente.Helpers.Base;
using BradeLio.Cliente.Models.Enumerators;
using BradeLio.Cliente.Models.Objetos;
using BradeLio.Cliente.Models.Services;
using BradeLio.Cliente.Resources;
using BradeLio.Cliente.Services.Identificaciones;
using BradeLio.Cliente.Services.Tarjetas;
using Xamarin.Forms;

namespace BradeLio.Cliente.ViewModels
{
    public class ReportarIdentificacionViewModel : BaseViewModel
    {
        #region Variables

        private readonly IIdentificacionesService identificacionesService;
        private readonly ITarjetasService tarjetasService;

        #endregion

        #region Commands

        public ICommand EnviarReporteRoboExtravioCommand => new Command(async () => await EnviarReporteRoboExtravioAsync());

        #endregion

        #region Atributos

        /// <summary>
        /// The shown methods keep at most one entry with Seleccionado set, and EnviarReporteAsync
        /// reads that entry as the chosen reason.
        /// </summary>
        public CustomCollection<ReporteContenidoCarteraDTO> ListaMotivosReporte { get; set; }

        private ContenidoCarteraDTO identificacion { get; set; }
        public ContenidoCarteraDTO Identificacion
        {
            get { return identificacion; }
            set { identificacion = value; SetPropertyChanged(); }
        }

        private ReporteContenidoCarteraDTO reporte { get; set; }
        public ReporteContenidoCarteraDTO Reporte
        {
            get { return reporte; }
            set { reporte = value; SetPropertyChanged(); }
        }

        private string descripcion { get; set; }
        public string Descripcion
        {
            get { return descripcion; }
            set { descripcion = value; SetPropertyChanged(); }
        }

        private bool esValido { get; set; }
        public bool EsValido
        {
            get
            {
                return esValido;
            }
            set
            {
                esValido = value;
                SetPropertyChanged();
            }
        }

        private bool esCartera { get; set; }
        public bool EsCartera
        {
            get { return esCartera; }
            set { esCartera = value; SetPropertyChanged(); }
        }

        /// <summary>
        /// Set by the caller and raises no change notification. When true, a successful
        /// identification or card report that ends with OK pops only the current page.
        /// </summary>
        public bool ReporteDesdeCartera { get; set; }

        #endregion

        #region Constructor

        public ReportarIdentificacionViewModel(IIdentificacionesService identificacionesService, ITarjetasService tarjetasService)
        {
            this.identificacionesService = identificacionesService;
            this.tarjetasService = tarjetasService;
            // Starts with a fresh DTO, so both guids are Guid.Empty until the caller assigns
            // Reporte. EnviarReporteAsync reads them through this backing member.
            reporte = new ReporteContenidoCarteraDTO();
            ListaMotivosReporte = new CustomCollection<ReporteContenidoCarteraDTO>();
        }

        #endregion

        #region Métodos

        public void ObtenerMotivosReporte()
        {
            using (new Busy(this))
            {
                var lista = new List<ReporteContenidoCarteraDTO>
                {
                    new ReporteContenidoCarteraDTO() { Seleccionado = false, Nombre = "Robo", TipoIncidente = TipoIncidente.Robo },
                    new ReporteContenidoCarteraDTO() { Seleccionado = false, Nombre = "Extravío", TipoIncidente = TipoIncidente.Extravio },
                };

                ListaMotivosReporte.ClearAndAddRange(lista);
            }
        }

        /// <summary>
        /// The list entry is matched by TipoIncidente rather than by reference, so the list's own
        /// instance is marked even when the message carries a different object. The received object
        /// is marked too, and EsValido turns true.
        /// </summary>
        void AsignarMotivoCancelacion(ReporteContenidoCarteraDTO motivo)
        {
            DeseleccionarLista();
            ListaMotivosReporte.FirstOrDefault(x => x.TipoIncidente == motivo.TipoIncidente).Seleccionado = true;
            motivo.Seleccionado = true;
            EsValido = true;
        }

        void DeseleccionarLista()
        {
            var ultimaSeleccionada = ListaMotivosReporte.FirstOrDefault(x => x.Seleccionado);
            if (ultimaSeleccionada != null)
            {
                ultimaSeleccionada.Seleccionado = false;
            }
        }

        /// <summary>
        /// Sender type, argument type and message key must match the ones the view sends with.
        /// UnsubscribeMotivoReporte removes the handler using the same three.
        /// </summary>
        public void SubscribeMotivoReporte()
        {
            MessagingCenter.Subscribe<MotivoReporteIdentificacionView, ReporteContenidoCarteraDTO>(this, AppResources.TipoMessagingCenterMotivoReporteIdentificacion, (sender, value) => AsignarMotivoCancelacion(value));
        }

        public void UnsubscribeMotivoReporte()
        {
            MessagingCenter.Unsubscribe<MotivoReporteIdentificacionView, ReporteContenidoCarteraDTO>(this, AppResources.TipoMessagingCenterMotivoReporteIdentificacion);
        }

        /// <summary>
        /// A connectivity exception shows the no-network alert. A CancelTaskException only invokes
        /// DetalleReporteViewModel.RefrescarLista when it is set. Any other exception shows its own
        /// message.
        /// </summary>
        async Task EnviarReporteRoboExtravioAsync()
        {
            using (new Busy(this))
            {
                try
                {
                    await EnviarReporteAsync();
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

        async Task EnviarReporteAsync()
        {
            var resultado = default(ResultadoServicio<RespuestaSimpleServicio>);
            var motivoSeleccionado = ListaMotivosReporte.FirstOrDefault(x => x.Seleccionado);
            // An empty identification guid marks the report as a card. Example: with
            // GuidClienteIdentificacion empty and GuidClienteTarjeta set, the report goes to
            // ReporteTarjetaAsync; with the identification guid set, it goes to
            // ReporteIdentificacionAsync. For a wallet report the flag only feeds a message that
            // is not shown.
            var esTarjeta = reporte.GuidClienteIdentificacion.Equals(default(Guid));
            // A wallet report carries only the client guid from Settings, plus the reason and
            // description; none of Reporte's guids are sent.
            if (EsCartera)
            {
                var reporteDatos = new ReporteCarteraDTO
                {
                    GuidCliente = Settings.GuidCliente,
                    DescripcionIncidente = Descripcion,
                    TipoIncidente = motivoSeleccionado.TipoIncidente,
                };
                resultado = await identificacionesService.ReporteCarteraAsync(reporteDatos, CancellationToken);
            }
            else
            {
                var reporteDatos = new ReporteContenidoCarteraDTO
                {
                    GuidClienteIdentificacion = reporte.GuidClienteIdentificacion,
                    GuidClienteTarjeta = reporte.GuidClienteTarjeta,
                    DescripcionIncidente = Descripcion,
                    TipoIncidente = motivoSeleccionado.TipoIncidente,
                };
                resultado = esTarjeta ? await tarjetasService.ReporteTarjetaAsync(reporteDatos, CancellationToken) : await identificacionesService.ReporteIdentificacionAsync(reporteDatos, CancellationToken);
            }
            // A failed result is not an exception here: it shows resultado.Mensaje and leaves the
            // page open.
            if (resultado.ProcesoExitoso)
            {
                await ProcesarProcesoExitosoAsync(esTarjeta);
            }
            else
            {
                await App.NotificationService.MostrarAlertaAsync(AppResources.TituloNotificacion, resultado.Mensaje);
            }
        }

        async Task ProcesarProcesoExitosoAsync(bool esTarjeta)
        {
            string descTarjeta = esTarjeta ?
                AppResources.EtiquetaTarjeta.ToLower() :
                AppResources.EtiquetaIdentificacion.ToLower();
            string mensaje = string.Format(AppResources.MensajeReporteContenidoCartera, descTarjeta);

            var resultado = await App.NotificationService.MostrarPreguntaAsync(AppResources.TituloNotificacion, EsCartera ? AppResources.MensajeReporteCartera : mensaje, "IR A ALERTAS", "OK");
            // A true answer switches the menu to Alertas through the static action, if one is set,
            // and leaves Settings and the navigation stack as they are.
            if (resultado)
            {
                MenuViewModel.SeleccionarItemAction?.Invoke((int)MenuOpciones.Alertas);
            }
            else
            {
                Settings.SeModificoTarjetaIdentificacion = true;
                // Outside the wallet flow, the page just below this one is removed before popping,
                // so two screens leave: a stack of list, detail, report becomes list. The Count -
                // 2 index expects at least two pages on the stack.
                if (!EsCartera && !ReporteDesdeCartera)
                    App.MasterDetail.Detail.Navigation.RemovePage(App.MasterDetail.Detail.Navigation.NavigationStack[App.MasterDetail.Detail.Navigation.NavigationStack.Count - 2]);
                await App.MasterDetail.Detail.Navigation.PopAsync();
            }
        }

        #endregion
    }
}
