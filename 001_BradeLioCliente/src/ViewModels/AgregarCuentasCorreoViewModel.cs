namespace BradeLio.Cliente.ViewModels
{
    using System.Threading.Tasks;
    using Xamarin.Forms;
    using BradeLio.Cliente.Exceptions;
    using BradeLio.Cliente.Helpers;
    using BradeLio.Cliente.Helpers.Base;
    using BradeLio.Cliente.Models.Objetos;
    using BradeLio.Cliente.Resources;
    using BradeLio.Cliente.Services.CuentasCorreo;

    /// <summary>
    /// Agregar cuentas correo view model.
    /// </summary>
    public class AgregarCuentasCorreoViewModel : BaseViewModel
    {
        /// <summary>
        /// The cuentas correo service.
        /// </summary>
        private readonly ICuentasCorreoService cuentasCorreoService;

        /// <summary>
        /// Gets or sets the cuenta correo.
        /// </summary>
        /// <value>The cuenta correo.</value>
        private CorreoElectronicoDTO cuentaCorreo { get; set; }

        /// <summary>
        /// Gets or sets the cuenta correo.
        /// </summary>
        /// <value>The cuenta correo.</value>
        public CorreoElectronicoDTO CuentaCorreo
        {
            get
            {
                return cuentaCorreo;
            }

            set
            {
                cuentaCorreo = value;
                SetPropertyChanged(nameof(CuentaCorreo));
            }
        }

        /// <summary>
        /// Gets the agregar command.
        /// </summary>
        /// <value>The agregar command.</value>
        public Command AgregarCommand
        {
            // A new Command is built on every read, so each binding that reads this property holds
            // its own instance.
            get { return new Command(async () => await AgregarAsync()); }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="AgregarCuentasCorreoViewModel"/> class.
        /// </summary>
        public AgregarCuentasCorreoViewModel(ICuentasCorreoService cuentasCorreoService)
        {
            this.cuentasCorreoService = cuentasCorreoService;
        }

        /// <summary>
        /// Agregars the async.
        /// </summary>
        /// <returns>The async.</returns>
        public async Task AgregarAsync()
        {
            try
            {
                using (new Busy(this))
                {
                    // The whole call runs inside the Busy scope, so the busy state is released on
                    // success, failure and exceptions alike.
                    var response = await cuentasCorreoService.CrearEditarCuentaAsync(CuentaCorreo, CancellationToken);
                    if (response.ProcesoExitoso)
                    {
                        // Flags that customer data changed, so other screens can tell they need to
                        // reload it.
                        Settings.SeModificoInformacionCliente = true;
                        #region Obtener correo primari
                        // Only a primary address overwrites the cached main address; a secondary
                        // address leaves it unchanged.
                        if (CuentaCorreo.TipoCorreo == Models.Enumerators.TiposCorreoElectronico.Principal)
                        {
                            Settings.CorreoPrincipal = CuentaCorreo.DireccionCorreo;
                        }
                        #endregion
                        // Navigates back only when the service reports success; on failure the
                        // page stays open with the user's input.
                        await App.MasterDetail.Detail.Navigation.PopAsync();
                    }
                    else
                    {
                        await App.NotificationService.MostrarAlertaAsync(AppResources.TituloNotificacion, response.Mensaje);
                        return;
                    }
                }
            }
            catch (ServiceConectivityException)
            {
                await App.NotificationService.MostrarAlertaAsync(AppResources.TituloNotificacion, AppResources.SinConexionRed);
            }
            catch (CancelTaskException)
            {
                // A cancelled task ends quietly, with no alert shown.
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
