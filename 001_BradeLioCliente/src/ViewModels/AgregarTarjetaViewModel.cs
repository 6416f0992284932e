namespace BradeLio.Cliente.ViewModels
{
    using System;
    using System.Linq;
    using System.Windows.Input;
    using System.Threading.Tasks;
    using BradeLio.Cliente.Controls;
    using BradeLio.Cliente.Helpers;
    using BradeLio.Cliente.Helpers.Base;
    using BradeLio.Cliente.Models.Enumerators;
    using BradeLio.Cliente.Models.Objetos;
    using BradeLio.Cliente.Models.Services;
    using BradeLio.Cliente.Resources;
    using BradeLio.Cliente.Services.Catalogos;
    using BradeLio.Cliente.Services.Tarjetas;
    using Xamarin.Forms;
    using BradeLio.Cliente.Exceptions;
    /// <summary>
    /// Agregar tarjeta view model.
    /// </summary>
    public class AgregarTarjetaViewModel : BaseViewModel
    {
        /// <summary>
        /// The tarjetas service.
        /// </summary>
        private readonly ITarjetasService tarjetasService;

        /// <summary>
        /// The catalogos service.
        /// </summary>
        private readonly ICatalogosService catalogosService;

        /// <summary>
        /// Gets the lista bancos.
        /// </summary>
        /// <value>The lista bancos.</value>
        public CustomCollection<BancosTarjetaDTO> ListaBancos { get; set; }

        /// <summary>
        /// Gets or sets the cliente tarjeta.
        /// </summary>
        /// <value>The cliente tarjeta.</value>
        private ContenidoCarteraDTO clienteTarjeta { get; set; }

        /// <summary>
        /// Gets or sets the cliente tarjeta.
        /// </summary>
        /// <value>The cliente tarjeta.</value>
        public ContenidoCarteraDTO ClienteTarjeta
        {
            get
            {
                return clienteTarjeta;
            }

            set
            {
                clienteTarjeta = value;
                SetPropertyChanged(nameof(ClienteTarjeta));
            }
        }

        /// <summary>
        /// Gets or sets the banco seleccionado.
        /// </summary>
        /// <value>The banco seleccionado.</value>
        private BancosTarjetaDTO bancoSeleccionado { get; set; }

        /// <summary>
        /// Gets or sets the banco seleccionado.
        /// </summary>
        /// <value>The banco seleccionado.</value>
        public BancosTarjetaDTO BancoSeleccionado
        {
            get
            {
                return bancoSeleccionado;
            }

            set
            {
                bancoSeleccionado = value;
                SetPropertyChanged(nameof(BancoSeleccionado));
            }
        }

        /// <summary>
        /// The estatus robo cartera.
        /// </summary>
        private bool estatusRoboCartera;

        /// <summary>
        /// Gets or sets a value indicating whether this
        /// <see cref="T:BradeLio.Cliente.ViewModels.AgregarTarjetaViewModel"/>
        /// estatus robo cartera.
        /// </summary>
        /// <value><c>true</c> if estatus robo cartera; otherwise, <c>false</c>.</value>
        public bool EstatusRoboCartera
        {
            get
            {
                return estatusRoboCartera;
            }

            set
            {
                estatusRoboCartera = value;
                SetPropertyChanged(nameof(EstatusRoboCartera));
            }
        }

        /// <summary>
        /// The mes pago anualidad.
        /// </summary>
        private int? mesPagoAnualidad;

        /// <summary>
        /// Gets or sets the mes pago anualidad.
        /// </summary>
        /// <value>The mes pago anualidad.</value>
        public int? MesPagoAnualidad
        {
            get
            {
                return mesPagoAnualidad;
            }

            set
            {
                mesPagoAnualidad = value;
                SetPropertyChanged(nameof(MesPagoAnualidad));
            }
        }

        /// <summary>
        /// The es actualizacion.
        /// </summary>
        public bool esActualizacion { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether this
        /// <see cref="T:BradeLio.Cliente.ViewModels.AgregarTarjetaViewModel"/> es actualizacion.
        /// </summary>
        /// <value><c>true</c> if es actualizacion; otherwise, <c>false</c>.</value>
        public bool EsActualizacion
        {
            get
            {
                return esActualizacion;
            }

            set
            {
                esActualizacion = value;
                SetPropertyChanged(nameof(EsActualizacion));
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether this
        /// <see cref="T:BradeLio.Cliente.ViewModels.AgregarTarjetaViewModel"/> banco valido.
        /// </summary>
        /// <value><c>true</c> if banco valido; otherwise, <c>false</c>.</value>
        private bool bancoValido { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether this
        /// <see cref="T:BradeLio.Cliente.ViewModels.AgregarTarjetaViewModel"/> banco valido.
        /// </summary>
        /// <value><c>true</c> if banco valido; otherwise, <c>false</c>.</value>
        public bool BancoValido
        {
            get
            {
                return bancoValido;
            }

            set
            {
                bancoValido = value;
                SetPropertyChanged(nameof(BancoValido));
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether this <see cref="T:BradeLio.Cliente.ViewModels.AgregarTarjetaViewModel"/>
        /// desde cartera.
        /// </summary>
        /// <value><c>true</c> if desde cartera; otherwise, <c>false</c>.</value>
        public bool DesdeCartera { get; set; }

        /// <summary>
        /// Gets the agregar a cartera command.
        /// </summary>
        /// <value>The agregar a cartera command.</value>
        public ICommand AgregarACarteraCommand
        {
            get { return new Command(async () => await AgregarACarteraAsync()); }
        }

        /// <summary>
        /// Gets the agregar tarjeta command.
        /// </summary>
        /// <value>The agregar tarjeta command.</value>
        public ICommand AgregarTarjetaCommand
        {
            get { return new Command(async () => await AgregarTarjetaAsync()); }
        }

        /// <summary>
        /// Gets the mes anualidad command.
        /// </summary>
        /// <value>The mes anualidad command.</value>
        public ICommand MesAnualidadCommand
        {
            // The binding sends the month as an object, so it is converted to an int before being
            // stored.
            get { return new Command<object>((mesAnualidad) => CambiarMesAnualidad(Convert.ToInt32(mesAnualidad))); }
        }

        /// <summary>
        /// Initializes a new instance of the
        /// <see cref="T:BradeLio.Cliente.ViewModels.AgregarTarjetaViewModel"/> class.
        /// </summary>
        public AgregarTarjetaViewModel(ITarjetasService tarjetasService, ICatalogosService catalogosService)
        {
            this.tarjetasService = tarjetasService;
            this.catalogosService = catalogosService;

            ListaBancos = new CustomCollection<BancosTarjetaDTO>();
            ClienteTarjeta = new ContenidoCarteraDTO();

            #region Escuchar lectura tarjeta
            // Scanned data overwrites the card number and expiry on the current ClienteTarjeta.
            MessagingCenter.Subscribe<CardScanDTO>(this, "EscaneoCorrecto", (sender) =>
            {
                ClienteTarjeta.NumeroTarjeta = sender.CardNumber;
                ClienteTarjeta.MesVigencia = sender.ExpirationMonth;
                ClienteTarjeta.AnioVigencia = sender.ExpirationYear;
            });
            #endregion
        }

        /// <summary>
        /// Agregars a cartera async.
        /// </summary>
        /// <returns>The a cartera async.</returns>
        private async Task AgregarACarteraAsync()
        {
            // While the wallet is reported stolen, the wallet flag is locked and a card-specific
            // message is shown instead.
            if (Settings.EstatusRoboCartera)
            {
                await App.NotificationService.MostrarAlertaAsync(AppResources.TituloNotificacion, AppResources.MensajeCarteraReportadaTarjeta);
            }
            else
            {
                ClienteTarjeta.EstaEnCartera = !ClienteTarjeta.EstaEnCartera;
            }
        }

        /// <summary>
        /// Agregars the tarjeta async.
        /// </summary>
        /// <returns>The tarjeta async.</returns>
        private async Task AgregarTarjetaAsync()
        {
            using (new Busy(this))
            {
                try
                {
                    // Expiry values are converted to ints before the date check; a value that
                    // cannot be converted lands in the general catch and its message is shown.
                    if (ValidarFechaVigencia(Convert.ToInt32(ClienteTarjeta.AnioVigencia), Convert.ToInt32(ClienteTarjeta.MesVigencia)))
                    {
                        // Exceptions from the save are handled by the catches in
                        // AgregarTarjetaAsync, because AgregarAsync has no handler of its own.
                        await AgregarAsync();
                    }
                    else
                    {
                        await App.NotificationService.MostrarAlertaAsync(AppResources.TituloNotificacion, AppResources.MensajeVigenciaInValida);
                    }
                }
                catch (ServiceConectivityException)
                {
                    await App.NotificationService.MostrarAlertaAsync(AppResources.TituloNotificacion, AppResources.SinConexionRed);
                }
                catch (CancelTaskException)
                {
                    return;
                }
                catch (System.Exception ex)
                {
                    // Fatal error ckeck catch
                    await App.NotificationService.MostrarAlertaAsync(AppResources.TituloNotificacion, ex.Message);
                }
            }
        }

        /// <summary>
        /// Agregars the async.
        /// </summary>
        /// <returns>The async.</returns>
        private async Task AgregarAsync()
        {
            ResultadoServicio<ContenidoCarteraDTO> response = null;

            if (EsActualizacion)
            {
                ClienteTarjeta.MesAnualidad = MesPagoAnualidad;
                // A bank must be selected; if BancoSeleccionado is null this throws, and the error
                // is shown by the caller.
                ClienteTarjeta.GuidBancosTarjeta = BancoSeleccionado.GuidBancosTarjeta;
                response = await tarjetasService.EditarTarjetaAsync(ClienteTarjeta, CancellationToken);
            }
            else
            {
                ClienteTarjeta.GuidClienteTarjeta = Guid.NewGuid();
                ClienteTarjeta.GuidCliente = Settings.GuidCliente;
                ClienteTarjeta.TipoIncidente = TipoIncidente.Normal;
                // The brand is worked out only for new cards, from the first digit; edits keep the
                // stored brand.
                ClienteTarjeta.Brand = ObtenerTipoBrand(ClienteTarjeta.NumeroTarjeta);
                ClienteTarjeta.GuidBancosTarjeta = BancoSeleccionado.GuidBancosTarjeta;
                ClienteTarjeta.MesAnualidad = MesPagoAnualidad;
                response = await tarjetasService.AgregarTarjetaAsync(ClienteTarjeta, CancellationToken);
            }

            if (response.ProcesoExitoso)
            {
                await App.NotificationService.MostrarAlertaAsync(AppResources.TituloNotificacion, EsActualizacion ? AppResources.TarjetaActualizada : string.Format(AppResources.TarjetaAgregadaExito, ClienteTarjeta.NombreTipoTarjeta));
                if (!DesdeCartera && EsActualizacion)
                {
                    // After an edit outside the wallet, the page beneath is dropped too, so at
                    // least two pages must be on the stack.
                    App.MasterDetail.Detail.Navigation.RemovePage(App.MasterDetail.Detail.Navigation.NavigationStack[App.MasterDetail.Detail.Navigation.NavigationStack.Count - 2]);
                }
                Settings.SeModificoTarjetaIdentificacion = true;
                Settings.SeModificoInformacionCliente = true;
                await ((MasterDetailPage)Application.Current.MainPage).Detail.Navigation.PopAsync();
            }
            else
            {
                await App.NotificationService.MostrarAlertaAsync(AppResources.TituloNotificacion, response.Mensaje);
            }
        }

        /// <summary>
        /// Cambiars the mes anualidad.
        /// </summary>
        /// <param name="mesAnualidad">Mes anualidad.</param>
        private void CambiarMesAnualidad(int mesAnualidad)
        {
            MesPagoAnualidad = mesAnualidad;
        }

        /// <summary>
        /// Obtener tipo brand.
        /// </summary>
        /// <returns>The tipo brand.</returns>
        /// <param name="numeroTarjeta">Numero tarjeta.</param>
        private static TipoBrand ObtenerTipoBrand(string numeroTarjeta)
        {
            var brand = TipoBrand.VISA;

            // Only the first digit is checked: 5 gives MASTERCARD, 4 VISA, 3 AMEX, and anything
            // else OTRO. An empty number throws.
            switch (numeroTarjeta.Substring(0, 1))
            {
                case "5":
                    brand = TipoBrand.MASTERCARD;
                    break;
                case "4":
                    brand = TipoBrand.VISA;
                    break;
                case "3":
                    brand = TipoBrand.AMEX;
                    break;
                default:
                    brand = TipoBrand.OTRO;
                    break;
            }

            return brand;
        }

        /// <summary>
        /// Obtener bancos async.
        /// </summary>
        /// <returns>The bancos async.</returns>
        public async Task ObtenerBancosAsync()
        {
            using (new Busy(this))
            {
                try
                {
                    var response = await catalogosService.ObtenerBancosAsync(CancellationToken);
                    // The bank list is replaced, not appended to, so repeated loads do not create
                    // duplicates.
                    ListaBancos.ClearAndAddRange(response.Datos);
                    // Selects the card's saved bank. For a new card, or a bank missing from the
                    // list, this is null.
                    BancoSeleccionado = ListaBancos.Where(e => e.GuidBancosTarjeta == ClienteTarjeta.GuidBancosTarjeta).FirstOrDefault();
                }
                catch (ServiceConectivityException)
                {
                    await App.NotificationService.MostrarAlertaAsync(AppResources.TituloNotificacion, AppResources.SinConexionRed);
                }
                catch (CancelTaskException)
                {
                    return;
                }
                catch (System.Exception ex)
                {
                    // Fatal error ckeck catch
                    await App.NotificationService.MostrarAlertaAsync(AppResources.TituloNotificacion, ex.Message);
                }
            }
        }

        /// <summary>
        /// Validas fecha vigencia.
        /// </summary>
        /// <returns>The fecha vigencia.</returns>
        /// <param name="anio">Anio.</param>
        /// <param name="mes">Mes.</param>
        private static bool ValidarFechaVigencia(int anio, int mes)
        {
            var response = true;
            // The year is taken as two digits. For example, 27 becomes 2027.
            var anioSistema = anio + 2000;
            // A card is valid through its whole expiry month. It is rejected only for an earlier
            // year, or an earlier month of the current year.
            if (anioSistema < DateTime.Now.Year)
            {
                response = false;
            }
            else if (anioSistema == DateTime.Now.Year)
            {
                if (mes < DateTime.Now.Month)
                {
                    response = false;
                }
            }
            else {
                response = true;
            }
            return response;
        }
    }
}
