/*
 * Loads a client's wallet of identifications and cards into bindable lists, tracks which item a
 * carousel has selected, and runs the commands that edit, add to or remove from the wallet,
 * delete, report, recover or start a new wallet. Which kinds are loaded depends on the module
 * GUIDs found in Settings.ModuloSistemas. ObtenerCarteraAsync has to run first, because it fills
 * the combined list and sets ClienteIdentificacionSeleccionada and EsTarjeta, which every other
 * command reads. EsTarjeta picks the card service or the identification service for each server
 * call. Successful server changes send the TipoMessagingCenterActualizarCartera message instead of
 * reloading here, and Settings holds the shared stolen-wallet flag.
 */
using System;
using System.Linq;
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
using BradeLio.Cliente.Views;
using Xamarin.Forms;

namespace BradeLio.Cliente.ViewModels
{
    public class MiCarteraViewModel : BaseViewModel
    {
        private readonly IIdentificacionesService identificacionesService;
        private readonly ITarjetasService tarjetasService;

        /// <summary>
        /// Identifications from the last successful load; it is replaced wholesale and never
        /// appended to.
        /// </summary>
        public CustomCollection<ContenidoCarteraDTO> ListaIdentificaciones { get; set; }

        /// <summary>
        /// Cards from the last successful load, replaced wholesale like ListaIdentificaciones.
        /// </summary>
        public CustomCollection<ContenidoCarteraDTO> ListaTarjetas { get; set; }

        /// <summary>
        /// Identifications followed by cards, in that order because ObtenerCarteraAsync loads them
        /// in that sequence; carousel positions index into this list.
        /// </summary>
        public CustomCollection<ContenidoCarteraDTO> ListaTarjetasIdentificaciones { get; set; }

        /// <summary>
        /// Private auto-property used as the backing store for ClienteIdentificacionSeleccionada.
        /// </summary>
        ContenidoCarteraDTO clienteIdentificacionSeleccionada { get; set; }

        /// <summary>
        /// The item every command acts on. Setting it does not update EsTarjeta, so callers set
        /// both together.
        /// </summary>
        public ContenidoCarteraDTO ClienteIdentificacionSeleccionada
        {
            get { return clienteIdentificacionSeleccionada; }
            set
            {
                clienteIdentificacionSeleccionada = value;
                SetPropertyChanged();
            }
        }

        bool mostrarCarousel { get; set; }

        public bool MostrarCarousel
        {
            get { return mostrarCarousel; }
            set
            {
                mostrarCarousel = value;
                SetPropertyChanged();
            }
        }

        /// <summary>
        /// Becomes true only when ObtenerCarteraAsync's try block runs to the end. Load failures
        /// inside the two helper methods are caught there, so they do not prevent it.
        /// </summary>
        bool procesoCompletado { get; set; }

        public bool ProcesoCompletado
        {
            get { return procesoCompletado; }
            set
            {
                procesoCompletado = value;
                SetPropertyChanged();
            }
        }

        bool esTarjeta { get; set; }

        /// <summary>
        /// True when the selected item's GuidClienteIdentificacion equals Guid.Empty. It chooses
        /// the card service, page and messages rather than the identification ones.
        /// </summary>
        public bool EsTarjeta
        {
            get { return esTarjeta; }
            set
            {
                esTarjeta = value;
                SetPropertyChanged();
            }
        }

        CarteraIdentificacionDTO<ContenidoCarteraDTO> carteraIdentificacion { get; set; }

        /// <summary>
        /// Only EstatusRoboCartera is read or written in this class; it decides whether reporting
        /// the wallet means recovering it.
        /// </summary>
        public CarteraIdentificacionDTO<ContenidoCarteraDTO> CarteraIdentificacion
        {
            get { return carteraIdentificacion; }
            set
            {
                carteraIdentificacion = value;
                SetPropertyChanged();
            }
        }

        /// <summary>
        /// The command parameter is cast straight to int, so the binding must pass the position as
        /// an int. Each of these command getters builds a new Command on every read.
        /// </summary>
        public ICommand SwipeCarouselCommand
        {
            get => new Command((posicion => { EstablecerIdentificacionSeleccionada((int)posicion); }));
        }

        public ICommand EditarCommand
        {
            get => new Command(async () => { await EditarIdentificacionAsync(); });
        }

        public ICommand GuardaEnCarteraCommand
        {
            get => new Command(async () => { await GuardarEnCarteraAsync(); });
        }

        public ICommand EliminarCommand
        {
            get => new Command(async () => { await EliminarAsync(); });
        }

        public ICommand IrReportarContenidoCarteraCommand
        {
            get => new Command(async () => { await IrReportarContenidoCarteraAsync(); });
        }

        public ICommand IrReportarCarteraCommand
        {
            get => new Command(async () => { await IrReportarCarteraAsync(); });
        }

        public ICommand NuevaCarteraCommand
        {
            get => new Command(async () => { await NuevaCarteraAsync(); });
        }

        /// <summary>
        /// The three collections are created once here and only cleared or refilled afterwards, so
        /// views bound to them keep the same instances.
        /// </summary>
        public MiCarteraViewModel(IIdentificacionesService identificacionesService, ITarjetasService tarjetasService)
        {
            this.identificacionesService = identificacionesService;
            this.tarjetasService = tarjetasService;
            ListaIdentificaciones = new CustomCollection<ContenidoCarteraDTO>();
            ListaTarjetas = new CustomCollection<ContenidoCarteraDTO>();
            ListaTarjetasIdentificaciones = new CustomCollection<ContenidoCarteraDTO>();
            carteraIdentificacion = new CarteraIdentificacionDTO<ContenidoCarteraDTO>();
        }

        /// <summary>
        /// Reloads both item kinds, resets the selection to the first item, then asks the server to
        /// recover the wallet if it is flagged stolen but no item came back. Errors are shown as
        /// alerts and are not rethrown.
        /// </summary>
        public async Task ObtenerCarteraAsync()
        {
            try
            {
                // The helpers only append to the combined list, so without this clear every reload
                // would duplicate items.
                ListaTarjetasIdentificaciones.Clear();

                // The setting is upper-cased before the substring test, so the check matches only
                // when the constant's text is upper-case as well.
                if (Settings.ModuloSistemas.ToUpper().Contains(ModulosSistemasPlanes.GuidIdentificaciones))
                    await ObtenerIdentificacionesAsync();

                if (Settings.ModuloSistemas.ToUpper().Contains(ModulosSistemasPlanes.GuidTarjetas))
                    await ObtenerTarjetasAsync();

                // A blank DTO stands in when nothing loaded, so the property reads below and in
                // the commands do not run on a null selection.
                ClienteIdentificacionSeleccionada = ListaTarjetasIdentificaciones.Any() ? ListaTarjetasIdentificaciones.FirstOrDefault() : new ContenidoCarteraDTO();
                EsTarjeta = Equals(ClienteIdentificacionSeleccionada.GuidClienteIdentificacion, Guid.Empty);

                // The two lists keep their old contents when a load is skipped or fails, so this
                // check sees the last successful data. When recovery succeeds, the flag is cleared
                // both in Settings and locally.
                if (CarteraIdentificacion.EstatusRoboCartera && ListaIdentificaciones.Count == 0 && ListaTarjetas.Count == 0)
                {
                    var cliente = new ReporteCarteraDTO { GuidCliente = Settings.GuidCliente };
                    var estatus = await identificacionesService.RecuperarCarteraAsync(cliente, CancellationToken);

                    if (estatus.ProcesoExitoso)
                    {
                        Settings.EstatusRoboCartera = false;
                        CarteraIdentificacion.EstatusRoboCartera = false;
                    }
                }

                ProcesoCompletado = true;
            }
            catch (ServiceConectivityException)
            {
                IsBusy = false;
                await App.NotificationService.MostrarAlertaAsync(AppResources.TituloNotificacion, AppResources.SinConexionRed);
            }
            catch (CancelTaskException)
            {
                //Se cancelo a peticion del usuario
            }
            catch (Exception ex)
            {
                IsBusy = false;
                await App.NotificationService.MostrarAlertaAsync(AppResources.TituloNotificacion, ex.Message);
            }
        }

        /// <summary>
        /// Fetches only items marked as in the wallet. On success with data, it replaces
        /// ListaIdentificaciones, appends to the combined list, and copies the stolen flag into
        /// CarteraIdentificacion and Settings. On success without data, it clears only
        /// ListaIdentificaciones. When the service reports failure, nothing changes and no alert is
        /// shown.
        /// </summary>
        async Task ObtenerIdentificacionesAsync()
        {
            try
            {
                var datosIdentificacion = await identificacionesService.ObtenerIdentificacionesAsync(Settings.GuidCliente, CancellationToken , estaEnCartera:true);

                if (datosIdentificacion.ProcesoExitoso)
                {
                    if (datosIdentificacion.Dato != null && datosIdentificacion.Dato.Identificaciones != null)
                    {
                        CarteraIdentificacion.EstatusRoboCartera = datosIdentificacion.Dato.EstatusRoboCartera;
                        ListaIdentificaciones.ClearAndAddRange(datosIdentificacion.Dato.Identificaciones);
                        ListaTarjetasIdentificaciones.AddRange(datosIdentificacion.Dato.Identificaciones);
                        Settings.EstatusRoboCartera = datosIdentificacion.Dato.EstatusRoboCartera;
                        // Marks the stored wallet as matching the server after a fresh load.
                        Settings.SeModificoTarjetaIdentificacion = false;
                    }
                    else
                        ListaIdentificaciones.Clear();
                }
            }
            catch (ServiceConectivityException)
            {
                IsBusy = false;
                await App.NotificationService.MostrarAlertaAsync(AppResources.TituloNotificacion, AppResources.SinConexionRed);
            }
            catch (CancelTaskException)
            {
                //Se cancelo a peticion del usuario
            }
            catch (Exception ex)
            {
                IsBusy = false;
                await App.NotificationService.MostrarAlertaAsync(AppResources.TituloNotificacion, ex.Message);
            }
        }

        /// <summary>
        /// Does the same as ObtenerIdentificacionesAsync for cards; the card items also arrive in
        /// Dato.Identificaciones. Cards load second, so their stolen flag overwrites the one set by
        /// the identification load.
        /// </summary>
        async Task ObtenerTarjetasAsync()
        {
            try
            {
                var datosTarjeta = await tarjetasService.ObtenerTarjetasAsync(Settings.GuidCliente, CancellationToken , estaEnCartera:true);

                if (datosTarjeta.ProcesoExitoso)
                {
                    if (datosTarjeta.Dato != null && datosTarjeta.Dato.Identificaciones != null)
                    {
                        CarteraIdentificacion.EstatusRoboCartera = datosTarjeta.Dato.EstatusRoboCartera;
                        ListaTarjetas.ClearAndAddRange(datosTarjeta.Dato.Identificaciones);
                        ListaTarjetasIdentificaciones.AddRange(datosTarjeta.Dato.Identificaciones);
                        Settings.EstatusRoboCartera = datosTarjeta.Dato.EstatusRoboCartera;
                        Settings.SeModificoTarjetaIdentificacion = false;
                    }
                    else
                        ListaTarjetas.Clear();
                }
            }
            catch (ServiceConectivityException)
            {
                IsBusy = false;
                await App.NotificationService.MostrarAlertaAsync(AppResources.TituloNotificacion, AppResources.SinConexionRed);
            }
            catch (CancelTaskException)
            {
                //Se cancelo a peticion del usuario
            }
            catch (Exception ex)
            {
                IsBusy = false;
                await App.NotificationService.MostrarAlertaAsync(AppResources.TituloNotificacion, ex.Message);
            }
        }

        /// <summary>
        /// Does nothing when the combined list is empty. Otherwise posicion must be a valid index
        /// in the list's identification-then-card order. For example, with two identifications and
        /// one card, position 2 selects the card and sets EsTarjeta true.
        /// </summary>
        void EstablecerIdentificacionSeleccionada(int posicion)
        {
            if (ListaTarjetasIdentificaciones.Any())
            {
                ClienteIdentificacionSeleccionada = ListaTarjetasIdentificaciones[posicion];
                EsTarjeta = Equals(ClienteIdentificacionSeleccionada.GuidClienteIdentificacion, Guid.Empty);
            }
        }

        /// <summary>
        /// Opens the card page in edit mode or the identification page in wallet mode, passing the
        /// selected DTO.
        /// </summary>
        async Task EditarIdentificacionAsync()
        {
            if (EsTarjeta)
                await App.MasterDetail.Detail.Navigation.PushAsync(new AgregarTarjetaPage(ClienteIdentificacionSeleccionada, edicion: true));
            else
                await App.MasterDetail.Detail.Navigation.PushAsync(new AgregarIdentificacionPage(ClienteIdentificacionSeleccionada, desdeCartera: true));
        }

        /// <summary>
        /// GuardarAsync flips EstaEnCartera before calling the server, so these catches flip it
        /// back. For example, true becomes false in GuardarAsync, the call throws, and the flag
        /// returns to true here. A cancellation leaves the flipped value in place.
        /// </summary>
        async Task GuardarEnCarteraAsync ()
        {
            try
            {
                await GuardarAsync();
            }
            catch (ServiceConectivityException)
            {
                IsBusy = false;
                ClienteIdentificacionSeleccionada.EstaEnCartera = !ClienteIdentificacionSeleccionada.EstaEnCartera;
                await App.NotificationService.MostrarAlertaAsync(AppResources.TituloNotificacion, AppResources.SinConexionRed);
            }
            catch (CancelTaskException)
            {
                //Se cancelo a peticion del usuario
            }
            catch (Exception ex)
            {
                IsBusy = false;
                ClienteIdentificacionSeleccionada.EstaEnCartera = !ClienteIdentificacionSeleccionada.EstaEnCartera;
                await App.NotificationService.MostrarAlertaAsync(AppResources.TituloNotificacion, ex.Message);
            }
        }

        /// <summary>
        /// Toggles the selection's in-wallet flag and sends the whole DTO through the matching edit
        /// call. Exceptions propagate to GuardarEnCarteraAsync, which undoes the toggle.
        /// </summary>
        async Task GuardarAsync()
        {
            IsBusy = true;

            ClienteIdentificacionSeleccionada.EstaEnCartera = !ClienteIdentificacionSeleccionada.EstaEnCartera;

            ResultadoServicio<ContenidoCarteraDTO> resultado = null;

            if (EsTarjeta)
                resultado = await tarjetasService.EditarTarjetaAsync(ClienteIdentificacionSeleccionada, CancellationToken);
            else
                resultado = await identificacionesService.EditarIdentificacionAsync(ClienteIdentificacionSeleccionada, CancellationToken);

            if (resultado.ProcesoExitoso)
            {
                string titulo = string.Empty;

                // The message is chosen from the state after the toggle, so it reports whether the
                // item was added to or removed from the wallet.
                if (EsTarjeta)
                    titulo = ClienteIdentificacionSeleccionada.EstaEnCartera ? AppResources.MensajeTarjetaAgregadaEnCartera : AppResources.MensajeTarjetaQuitadaEnCartera;
                else
                    titulo = ClienteIdentificacionSeleccionada.EstaEnCartera ? AppResources.MensajeAgregadoEnCartera : AppResources.MensajeQuitadoDeCartera;

                await App.NotificationService.MostrarAlertaAsync(AppResources.TituloNotificacion, titulo);

                // On success the reload is left to whatever handles this message, and IsBusy stays
                // true here.
                MessagingCenter.Send(this, AppResources.TipoMessagingCenterActualizarCartera, true);
            }
            else
            {
                IsBusy = false;
                // A rejected edit restores the flag to its value before the toggle.
                ClienteIdentificacionSeleccionada.EstaEnCartera = !ClienteIdentificacionSeleccionada.EstaEnCartera;
                await App.NotificationService.MostrarAlertaAsync(AppResources.TituloNotificacion, resultado.Mensaje);
            }
        }

        /// <summary>
        /// A Normal item opens the report page for that single item; any other incident type means
        /// it was already reported, and the method recovers it instead.
        /// </summary>
        async Task IrReportarContenidoCarteraAsync ()
        {
            if (ClienteIdentificacionSeleccionada.TipoIncidente == TipoIncidente.Normal)
                await App.MasterDetail.Detail.Navigation.PushAsync(new ReportarIdentificacionPage(ClienteIdentificacionSeleccionada, esCartera: false, reporteDesdeCartera: true));
            else
                await RecuperarContenidoCarteraAsync();
        }

        /// <summary>
        /// When the wallet is flagged stolen, it asks the server to recover the whole wallet.
        /// Otherwise it opens the report page in whole-wallet mode, still passing the current
        /// selection.
        /// </summary>
        async Task IrReportarCarteraAsync()
        {
            if (CarteraIdentificacion.EstatusRoboCartera)
            {
                try
                {
                    IsBusy = true;
                    var cliente = new ReporteCarteraDTO { GuidCliente = Settings.GuidCliente };
                    var estatus = await identificacionesService.RecuperarCarteraAsync(cliente, CancellationToken);

                    if (estatus.ProcesoExitoso)
                        MessagingCenter.Send(this, AppResources.TipoMessagingCenterActualizarCartera, true);
                    else
                    {
                        IsBusy = false;
                        await App.NotificationService.MostrarAlertaAsync(AppResources.TituloNotificacion, estatus.Mensaje);
                    }
                }
                catch (ServiceConectivityException)
                {
                    IsBusy = false;
                    await App.NotificationService.MostrarAlertaAsync(AppResources.TituloNotificacion, AppResources.SinConexionRed);
                }
                catch (CancelTaskException)
                {
                    //Se cancelo a peticion del usuario
                }
                catch (Exception ex)
                {
                    IsBusy = false;
                    await App.NotificationService.MostrarAlertaAsync(AppResources.TituloNotificacion, ex.Message);
                }
            }
            else
                await App.MasterDetail.Detail.Navigation.PushAsync(new ReportarIdentificacionPage(ClienteIdentificacionSeleccionada, esCartera: true, reporteDesdeCartera: false));
        }

        /// <summary>
        /// Deletes the selection through the card or identification service chosen by EsTarjeta.
        /// Only failure paths reset IsBusy.
        /// </summary>
        async Task EliminarAsync()
        {
            try
            {
                IsBusy = true;

                ResultadoServicio<RespuestaSimpleServicio> resultado = null;

                if (EsTarjeta)
                    resultado = await tarjetasService.ElimnarTarjetaAsync(ClienteIdentificacionSeleccionada, CancellationToken);
                else
                    resultado = await identificacionesService.ElimnarIdentificacionAsync(ClienteIdentificacionSeleccionada, CancellationToken);

                if (resultado.ProcesoExitoso)
                {
                    await App.NotificationService.MostrarAlertaAsync(AppResources.TituloNotificacion, EsTarjeta ? AppResources.TarjetaEliminada : AppResources.IdentificacionEliminada);
                    MessagingCenter.Send(this, AppResources.TipoMessagingCenterActualizarCartera, true);
                }
                else
                {
                    IsBusy = false;
                    await App.NotificationService.MostrarAlertaAsync(AppResources.TituloNotificacion, resultado.Mensaje);
                }
            }
            catch (ServiceConectivityException)
            {
                IsBusy = false;
                await App.NotificationService.MostrarAlertaAsync(AppResources.TituloNotificacion, AppResources.SinConexionRed);
            }
            catch (CancelTaskException)
            {
                //Se cancelo a peticion del usuario
            }
            catch (Exception ex)
            {
                IsBusy = false;
                await App.NotificationService.MostrarAlertaAsync(AppResources.TituloNotificacion, ex.Message);
            }
        }

        /// <summary>
        /// Saves the incident type, then marks the item Normal and out of the wallet, and sends the
        /// edit. Every failure path puts the saved incident type back and sets EstaEnCartera to
        /// true, not to whatever value it had before.
        /// </summary>
        async Task RecuperarContenidoCarteraAsync()
        {
            var tipoIncidente = ClienteIdentificacionSeleccionada.TipoIncidente;
            try
            {
                IsBusy = true;
                ClienteIdentificacionSeleccionada.TipoIncidente = TipoIncidente.Normal;
                ClienteIdentificacionSeleccionada.EstaEnCartera = false;

                ResultadoServicio<ContenidoCarteraDTO> resultado = null;

                if (EsTarjeta)
                    resultado = await tarjetasService.EditarTarjetaAsync(ClienteIdentificacionSeleccionada, CancellationToken);
                else
                    resultado = await identificacionesService.EditarIdentificacionAsync(ClienteIdentificacionSeleccionada, CancellationToken);

                if (resultado.ProcesoExitoso)
                {
                    await App.NotificationService.MostrarAlertaAsync(AppResources.TituloNotificacion, EsTarjeta ? AppResources.MensajeTarjetaRecuperada : AppResources.MensajeIdentificaciónRecuperada);
                    MessagingCenter.Send(this, AppResources.TipoMessagingCenterActualizarCartera, true);
                }
                else
                {
                    IsBusy = false;
                    ClienteIdentificacionSeleccionada.TipoIncidente = tipoIncidente;
                    ClienteIdentificacionSeleccionada.EstaEnCartera = true;
                    await App.NotificationService.MostrarAlertaAsync(AppResources.TituloNotificacion, resultado.Mensaje);
                }
            }
            catch (ServiceConectivityException)
            {
                IsBusy = false;
                ClienteIdentificacionSeleccionada.TipoIncidente = tipoIncidente;
                ClienteIdentificacionSeleccionada.EstaEnCartera = true;
                await App.NotificationService.MostrarAlertaAsync(AppResources.TituloNotificacion, AppResources.SinConexionRed);
            }
            catch (CancelTaskException)
            {
                //Se cancelo a peticion del usuario
            }
            catch (Exception ex)
            {
                IsBusy = false;
                ClienteIdentificacionSeleccionada.TipoIncidente = tipoIncidente;
                ClienteIdentificacionSeleccionada.EstaEnCartera = true;
                await App.NotificationService.MostrarAlertaAsync(AppResources.TituloNotificacion, ex.Message);
            }
        }

        /// <summary>
        /// Asks the server to start a new wallet for the client in Settings, then broadcasts the
        /// refresh message on success.
        /// </summary>
        async Task NuevaCarteraAsync()
        {
            try
            {
                IsBusy = true;
                var dato = new ReporteCarteraDTO { GuidCliente = Settings.GuidCliente };
                var reporteCartera = await identificacionesService.NuevaCarteraAsync(dato, CancellationToken);

                if (reporteCartera.ProcesoExitoso)
                    MessagingCenter.Send(this, AppResources.TipoMessagingCenterActualizarCartera, true);
                else
                {
                    IsBusy = false;
                    await App.NotificationService.MostrarAlertaAsync(AppResources.TituloNotificacion, reporteCartera.Mensaje);
                }
            }
            catch (ServiceConectivityException)
            {
                IsBusy = false;
                await App.NotificationService.MostrarAlertaAsync(AppResources.TituloNotificacion, AppResources.SinConexionRed);
            }
            catch (CancelTaskException)
            {
                //Se cancelo a peticion del usuario
            }
            catch (Exception ex)
            {
                IsBusy = false;
                await App.NotificationService.MostrarAlertaAsync(AppResources.TituloNotificacion, ex.Message);
            }
        }
    }
}
