namespace BradeLio.Cliente.ViewModels
{
    using System;
    using System.Windows.Input;
    using System.Threading.Tasks;
    using BradeLio.Cliente.Controls;
    using BradeLio.Cliente.Exceptions;
    using BradeLio.Cliente.Helpers;
    using BradeLio.Cliente.Helpers.Base;
    using BradeLio.Cliente.Models.Enumerators;
    using BradeLio.Cliente.Models.Objetos;
    using BradeLio.Cliente.Models.Services;
    using BradeLio.Cliente.Resources;
    using BradeLio.Cliente.Services.Identificaciones;
    using Xamarin.Forms;

    /// <summary>
    /// Agregar identificacion view model.
    /// </summary>
    public class AgregarIdentificacionViewModel : BaseViewModel
    {
        /// <summary>
        /// The identificaciones service.
        /// </summary>
        private readonly IIdentificacionesService identificacionesService;

        /// <summary>
        /// Gets or sets a value indicating whether this <see cref="T:BradeLio.Cliente.ViewModels.AgregarIdentificacionViewModel"/>
        /// desde cartera.
        /// </summary>
        /// <value><c>true</c> if desde cartera; otherwise, <c>false</c>.</value>
        public bool DesdeCartera { get; set; }

        /// <summary>
        /// Gets or sets the cliente identificacion.
        /// </summary>
        /// <value>The cliente identificacion.</value>
        private ContenidoCarteraDTO clienteIdentificacion { get; set; }

        /// <summary>
        /// Gets or sets the cliente identificacion.
        /// </summary>
        /// <value>The cliente identificacion.</value>
        public ContenidoCarteraDTO ClienteIdentificacion
        {
            get
            {
                return clienteIdentificacion;
            }

            set
            {
                clienteIdentificacion = value;
                SetPropertyChanged(nameof(ClienteIdentificacion));
            }
        }

        /// <summary>
        /// Gets or sets the vigencia final.
        /// </summary>
        /// <value>The vigencia final.</value>
        private DateTime vigenciaFinal { get; set; }

        /// <summary>
        /// Gets or sets the vigencia final.
        /// </summary>
        /// <value>The vigencia final.</value>
        public DateTime VigenciaFinal
        {
            get
            {
                return vigenciaFinal;
            }

            set
            {
                vigenciaFinal = value;
                SetPropertyChanged(nameof(VigenciaFinal));
            }
        }

        /// <summary>
        /// Gets or sets the maximum date vigencia.
        /// </summary>
        /// <value>The maximum date vigencia.</value>
        private DateTime maximumDateVigencia { get; set; }

        /// <summary>
        /// Gets or sets the maximum date vigencia.
        /// </summary>
        /// <value>The maximum date vigencia.</value>
        public DateTime MaximumDateVigencia
        {
            get
            {
                return maximumDateVigencia;
            }

            set
            {
                maximumDateVigencia = value;
                SetPropertyChanged(nameof(MaximumDateVigencia));
            }
        }

        /// <summary>
        /// Gets or sets the minimum date vigencia.
        /// </summary>
        /// <value>The minimum date vigencia.</value>
        private DateTime minimumDateVigencia { get; set; }

        /// <summary>
        /// Gets or sets the minimum date vigencia.
        /// </summary>
        /// <value>The minimum date vigencia.</value>
        public DateTime MinimumDateVigencia
        {
            get
            {
                return minimumDateVigencia;
            }

            set
            {
                minimumDateVigencia = value;
                SetPropertyChanged(nameof(MinimumDateVigencia));
            }
        }

        /// <summary>
        /// Gets the anio inicial lista.
        /// </summary>
        /// <value>The anio inicial lista.</value>
        public CustomCollection<int> AnioInicialLista { get; set; }

        /// <summary>
        /// Gets the anio final lista.
        /// </summary>
        /// <value>The anio final lista.</value>
        public CustomCollection<int> AnioFinalLista { get; set; }

        /// <summary>
        /// The estatus robo cartera.
        /// </summary>
        private bool estatusRoboCartera;

        /// <summary>
        /// Gets or sets a value indicating whether this
        /// <see cref="T:BradeLio.Cliente.ViewModels.AgregarIdentificacionViewModel"/>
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
        /// Gets or sets a value indicating whether this
        /// <see cref="T:BradeLio.Cliente.ViewModels.AgregarIdentificacionViewModel"/>
        /// mostrar vigencia inicial.
        /// </summary>
        /// <value><c>true</c> if mostrar vigencia inicial; otherwise, <c>false</c>.</value>
        private bool mostrarVigenciaInicial { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether this
        /// <see cref="T:BradeLio.Cliente.ViewModels.AgregarIdentificacionViewModel"/>
        /// mostrar vigencia inicial.
        /// </summary>
        /// <value><c>true</c> if mostrar vigencia inicial; otherwise, <c>false</c>.</value>
        public bool MostrarVigenciaInicial
        {
            get
            {
                return mostrarVigenciaInicial;
            }

            set
            {
                mostrarVigenciaInicial = value;
                SetPropertyChanged(nameof(MostrarVigenciaInicial));
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether this
        /// <see cref="T:BradeLio.Cliente.ViewModels.AgregarIdentificacionViewModel"/>
        /// mostrar vigencia final.
        /// </summary>
        /// <value><c>true</c> if mostrar vigencia final; otherwise, <c>false</c>.</value>
        private bool mostrarVigenciaFinal { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether this
        /// <see cref="T:BradeLio.Cliente.ViewModels.AgregarIdentificacionViewModel"/>
        /// mostrar vigencia final.
        /// </summary>
        /// <value><c>true</c> if mostrar vigencia final; otherwise, <c>false</c>.</value>
        public bool MostrarVigenciaFinal
        {
            get
            {
                return mostrarVigenciaFinal;
            }

            set
            {
                mostrarVigenciaFinal = value;
                SetPropertyChanged(nameof(MostrarVigenciaFinal));
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether this
        /// <see cref="T:BradeLio.Cliente.ViewModels.AgregarIdentificacionViewModel"/>
        /// vigencia inicial valida.
        /// </summary>
        /// <value><c>true</c> if vigencia inicial valida; otherwise, <c>false</c>.</value>
        private bool vigenciaInicialValida { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether this
        /// <see cref="T:BradeLio.Cliente.ViewModels.AgregarIdentificacionViewModel"/>
        /// vigencia inicial valida.
        /// </summary>
        /// <value><c>true</c> if vigencia inicial valida; otherwise, <c>false</c>.</value>
        public bool VigenciaInicialValida
        {
            get
            {
                return vigenciaInicialValida;
            }

            set
            {
                vigenciaInicialValida = value;
                SetPropertyChanged(nameof(VigenciaInicialValida));
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether this
        /// <see cref="T:BradeLio.Cliente.ViewModels.AgregarIdentificacionViewModel"/>
        /// vigencia final valida.
        /// </summary>
        /// <value><c>true</c> if vigencia final valida; otherwise, <c>false</c>.</value>
        private bool vigenciaFinalValida { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether this
        /// <see cref="T:BradeLio.Cliente.ViewModels.AgregarIdentificacionViewModel"/>
        /// vigencia final valida.
        /// </summary>
        /// <value><c>true</c> if vigencia final valida; otherwise, <c>false</c>.</value>
        public bool VigenciaFinalValida
        {
            get
            {
                return vigenciaFinalValida;
            }

            set
            {
                vigenciaFinalValida = value;
                SetPropertyChanged(nameof(VigenciaFinalValida));
            }
        }

        /// <summary>
        /// Gets or sets the placeholder vigencia.
        /// </summary>
        /// <value>The placeholder vigencia.</value>
        private string placeholderVigencia { get; set; }

        /// <summary>
        /// Gets or sets the placeholder vigencia.
        /// </summary>
        /// <value>The placeholder vigencia.</value>
        public string PlaceholderVigencia
        {
            get
            {
                return placeholderVigencia;
            }

            set
            {
                placeholderVigencia = value;
                SetPropertyChanged(nameof(PlaceholderVigencia));
            }
        }

        /// <summary>
        /// Gets or sets the anio inicial.
        /// </summary>
        /// <value>The anio inicial.</value>
        private int anioInicial { get; set; }

        /// <summary>
        /// Gets or sets the anio inicial.
        /// </summary>
        /// <value>The anio inicial.</value>
        public int AnioInicial
        {
            get
            {
                return anioInicial;
            }

            set
            {
                anioInicial = value;
                SetPropertyChanged(nameof(AnioInicial));
            }
        }

        /// <summary>
        /// Gets or sets the anio final.
        /// </summary>
        /// <value>The anio final.</value>
        private int anioFinal { get; set; }

        /// <summary>
        /// Gets or sets the anio final.
        /// </summary>
        /// <value>The anio final.</value>
        public int AnioFinal
        {
            get
            {
                return anioFinal;
            }

            set
            {
                anioFinal = value;
                SetPropertyChanged(nameof(AnioFinal));
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether this
        /// <see cref="T:BradeLio.Cliente.ViewModels.AgregarIdentificacionViewModel"/> es actualizacion.
        /// </summary>
        /// <value><c>true</c> if es actualizacion; otherwise, <c>false</c>.</value>
        public bool EsActualizacion { get; set; }

        /// <summary>
        /// Gets the es permanente command.
        /// </summary>
        /// <value>The es permanente command.</value>
        public ICommand EsPermanenteCommand
        {
            get { return new Command(() => EsPermanente()); }
        }

        /// <summary>
        /// Gets the agregar a cartera command.
        /// </summary>
        /// <value>The agregar a cartera command.</value>
        public ICommand AgregarACarteraCommand
        {
            get { return new Command(async () => await AgregarACarteraAsync()); }
        }

        /// <summary>
        /// Gets the agregar identificacion command.
        /// </summary>
        /// <value>The agregar identificacion command.</value>
        public ICommand AgregarIdentificacionCommand
        {
            get { return new Command(async () => await AgregarIdentificacionAsync()); }
        }

        /// <summary>
        /// Initializes a new instance of the
        /// <see cref="T:BradeLio.Cliente.ViewModels.AgregarIdentificacionViewModel"/> class.
        /// </summary>
        public AgregarIdentificacionViewModel(IIdentificacionesService identificacionesService)
        {
            this.identificacionesService = identificacionesService;
            ClienteIdentificacion = new ContenidoCarteraDTO();
            AnioInicialLista = new CustomCollection<int>();
            AnioFinalLista = new CustomCollection<int>();
            MaximumDateVigencia = DateTime.Now;
            MinimumDateVigencia = DateTime.Now;
        }

        /// <summary>
        /// Llenar lista anios.
        /// </summary>
        public void LlenarListaAnios()
        {
            var lstAniosInicial = new System.Collections.Generic.List<int>();
            var lstAniosFinal = new System.Collections.Generic.List<int>();
            // Builds 21 years in each list, from 0 to 20 inclusive. For example, in 2024 the start
            // list runs from 2024 down to 2004 and the end list from 2024 up to 2044.
            for (int i = 0; i <= 20; i++)
            {
                lstAniosInicial.Add(DateTime.Now.Year - i);
                lstAniosFinal.Add(DateTime.Now.Year + i);
            }

            // The lists are replaced: the view model is shared by every opening of the page.
            AnioInicialLista.ClearAndAddRange(lstAniosInicial);
            AnioFinalLista.ClearAndAddRange(lstAniosFinal);
        }

        /// <summary>
        /// Manejar es permanente.
        /// </summary>
        private void EsPermanente()
        {
            // Toggles the permanent flag; the visibility of the end date follows the new value.
            ClienteIdentificacion.EsPermanente = !ClienteIdentificacion.EsPermanente;

            if (ClienteIdentificacion.EsPermanente)
            {
                // A permanent document gets a placeholder end date here, and it is cleared to null
                // before saving.
                ClienteIdentificacion.VigenciaFinal = DateTime.Now;
                MostrarVigenciaFinal = false;
            }
            else
            {
                MostrarVigenciaFinal = true;
            }

            // The end date is marked valid in both branches, so toggling clears any earlier
            // validation error.
            VigenciaFinalValida = true;
        }

        /// <summary>
        /// Agregars a cartera async.
        /// </summary>
        /// <returns>The a cartera async.</returns>
        private async Task AgregarACarteraAsync()
        {
            // While the wallet is reported stolen, the wallet flag cannot be changed and the user
            // is alerted instead.
            if (Settings.EstatusRoboCartera)
            {
                await App.NotificationService.MostrarAlertaAsync(AppResources.TituloNotificacion, AppResources.MensajeCarteraReportada);
            }
            else
            {
                ClienteIdentificacion.EstaEnCartera = !ClienteIdentificacion.EstaEnCartera;
            }
        }

        /// <summary>
        /// Agregars the identificacion async.
        /// </summary>
        /// <returns>The identificacion async.</returns>
        private async Task AgregarIdentificacionAsync()
        {
            using (new Busy(this))
            {
                try
                {
                    ResultadoServicio<ContenidoCarteraDTO> response = null;

                    // For this document type only years are chosen, and the start year may not
                    // come after the end year.
                    if (ClienteIdentificacion.GuidTipoIdentificacion == TipoIdentificacion.GuidINE)
                    {
                        if (AnioInicial > AnioFinal)
                        {
                            await App.NotificationService.MostrarAlertaAsync(AppResources.TituloNotificacion, AppResources.EtiquetaValidacionFechasINE);
                            return;
                        }

                        // Years widen to whole calendar years. For example, a start of 2019 and an
                        // end of 2029 give 1 Jan 2019 to 31 Dec 2029.
                        ClienteIdentificacion.VigenciaInicial = new DateTime(AnioInicial, 1, 1);
                        VigenciaFinal = new DateTime(AnioFinal, 12, 31);
                    }

                    // A permanent document is saved with no end date; otherwise the screen's end
                    // date is used.
                    ClienteIdentificacion.VigenciaFinal = ClienteIdentificacion.EsPermanente ? (DateTime?)null : VigenciaFinal;

                    if (EsActualizacion)
                    {
                        // An edit keeps the existing identifiers; a new record gets a fresh Guid
                        // and a default status and incident type.
                        response = await identificacionesService.EditarIdentificacionAsync(ClienteIdentificacion, CancellationToken);
                    }
                    else
                    {
                        ClienteIdentificacion.GuidCliente = Settings.GuidCliente;
                        ClienteIdentificacion.GuidClienteIdentificacion = Guid.NewGuid();
                        ClienteIdentificacion.TipoIncidente = TipoIncidente.Normal;
                        ClienteIdentificacion.EstatusIdentificacion = EstatusIdentificacion.Vigente;
                        response = await identificacionesService.AgregarIdentificacionAsync(ClienteIdentificacion, CancellationToken);
                    }

                    if (response.ProcesoExitoso)
                    {
                        await App.NotificationService.MostrarAlertaAsync(AppResources.TituloNotificacion, EsActualizacion ? AppResources.IdentificaionActualizada : AppResources.IdentificacionAgregada);
                        if (!DesdeCartera && EsActualizacion)
                        {
                            // After an edit that did not start from the wallet, the page below
                            // this one is also removed, so the pop returns two levels up. This
                            // needs at least two pages on the stack.
                            App.MasterDetail.Detail.Navigation.RemovePage(App.MasterDetail.Detail.Navigation.NavigationStack[App.MasterDetail.Detail.Navigation.NavigationStack.Count - 2]);
                        }
                        // Both flags are set before navigating back, so the previous screens
                        // reload their data.
                        Settings.SeModificoTarjetaIdentificacion = true;
                        Settings.SeModificoInformacionCliente = true;
                        await ((MasterDetailPage)Application.Current.MainPage).Detail.Navigation.PopAsync();
                    }
                    else
                    {
                        await App.NotificationService.MostrarAlertaAsync(AppResources.TituloNotificacion, response.Mensaje);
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
    }
}
