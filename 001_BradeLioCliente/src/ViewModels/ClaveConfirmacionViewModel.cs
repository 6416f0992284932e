/*
 * Lets the user confirm an account with a confirmation code while setting a password, and request
 * a new code. VerificarClaveConfirmacionAsync sends the stored user GUID, the typed code and the
 * password, passed through ClaseCifrado.CifraString, to the login service. On success it saves the
 * password to settings, clears the pending-confirmation flag and opens the success page; otherwise
 * it shows the service message. GenerarNuevoCodigoAsync is reached through
 * GenerarNuevoCodigoCommand and only relays the service's message. Both run their call inside a
 * Busy scope and turn failures into alerts instead of letting them escape.
 */
using System;
using System.Threading.Tasks;
using System.Windows.Input;
using BradeLio.Cliente.Resources;
using BradeLio.Cliente.Exceptions;
using Xamarin.Forms;
using BradeLio.Cliente.Helpers;
using BradeLio.Cliente.Helpers.Base;
using BradeLio.Cliente.Services.Login;
using BradeLio.Cliente.Models.Objetos;
using BradeLio.Cliente.Views;

namespace BradeLio.Cliente.ViewModels
{
    public class ClaveConfirmacionViewModel : BaseViewModel
    {
        #region PROPIEDADES Y VARIABLES

        private readonly ILoginService loginService;
        private string claveConfirmacion { get; set; }
        /// <summary>
        /// Like the other bound properties here, the setter stores the value and calls
        /// SetPropertyChanged with no equality check, so assigning the same text still notifies
        /// bindings.
        /// </summary>
        public string ClaveConfirmacion
        {
            get { return claveConfirmacion; }
            set
            {
                claveConfirmacion = value;
                SetPropertyChanged(nameof(ClaveConfirmacion));
            }
        }

        private string contrasenia { get; set; }
        public string Contrasenia
        {
            get { return contrasenia; }
            set
            {
                contrasenia = value;
                SetPropertyChanged(nameof(Contrasenia));
            }
        }

        private string confirmarContrasenia { get; set; }
        public string ConfirmarContrasenia
        {
            get { return confirmarContrasenia; }
            set
            {
                confirmarContrasenia = value;
                SetPropertyChanged(nameof(ConfirmarContrasenia));
            }
        }

        /// <summary>
        /// The expression body builds a new Command on every read of the property; the lambda
        /// awaits GenerarNuevoCodigoAsync, whose own catch blocks keep exceptions from reaching the
        /// command.
        /// </summary>
        public ICommand GenerarNuevoCodigoCommand => new Command(async () => await GenerarNuevoCodigoAsync());
        #endregion

        public ClaveConfirmacionViewModel(ILoginService loginService)
        {
            this.loginService = loginService;
        }

        #region METODOS

        /// <summary>
        /// Permite verificar la clave de confirmacion
        /// </summary>
        /// <returns>The clave confirmacion async.</returns>
        public async Task VerificarClaveConfirmacionAsync()
        {
            try
            {
                // Busy is disposed when the using block ends, so its scope covers the service call
                // plus the navigation or alert that follows; when an exception leaves the block,
                // disposal happens before the matching catch runs.
                using (new Busy(this))
                {
                    var result = await loginService.ValidarClaveConfirmacionAsync(new TextoConfirmacionModel
                    {
                        GuidUsuario = Settings.GuidUsuario,
                        TextoConfirmacion = ClaveConfirmacion,
                        Contrasenia = ClaseCifrado.CifraString(Contrasenia)
                    }, CancellationToken);

                    // Settings change only after the server accepts the code, so a rejected code
                    // leaves ConfirmacionPendiente as it was and the user stays on this page with
                    // the server's message.
                    if (result.ProcesoExitoso)
                    {
                        Settings.Contrasenia = Contrasenia;
                        Settings.ConfirmacionPendiente = false;
                        // The success page is pushed onto the navigation stack of the
                        // master-detail Detail page, so back navigation returns here.
                        await App.MasterDetail.Detail.Navigation.PushAsync(new ClaveConfirmacionCorrectaPage());
                    }
                    else
                    {
                        await App.NotificationService.MostrarAlertaAsync(AppResources.TituloNotificacion, result.Mensaje);
                    }
                }
            }
            catch (ServiceAuthenticationException exception)
            {
                // Authentication failures show the exception's Content instead of its Message.
                await App.NotificationService.MostrarAlertaAsync(AppResources.TituloNotificacion, exception.Content);
            }
            catch (ServiceConectivityException)
            {
                // Connectivity failures always show the fixed no-network text, whatever the
                // exception carries.
                await App.NotificationService.MostrarAlertaAsync(AppResources.TituloNotificacion, AppResources.SinConexionRed);
            }
            catch (CancelTaskException)
            {
                //Cancelo la task general
            }
            catch (Exception ex)
            {
                // Any other exception shows its raw Message in the alert.
                await App.NotificationService.MostrarAlertaAsync(AppResources.TituloNotificacion, ex.Message);
            }
        }

        /// <summary>
        /// Permite generar un nuevo codigo de confirmacion
        /// </summary>
        /// <returns>The nuevo codigo async.</returns>
        private async Task GenerarNuevoCodigoAsync()
        {
            try
            {
                using (new Busy(this))
                {
                    // Unlike verification, the result's ProcesoExitoso is not checked: whatever
                    // Mensaje the service returns is shown, success or not.
                    var result = await loginService.GenerarNuevoCodigoAsync(CancellationToken);
                    await App.NotificationService.MostrarAlertaAsync(AppResources.TituloNotificacion, result.Mensaje);
                }
            }
            catch (ServiceConectivityException)
            {
                await App.NotificationService.MostrarAlertaAsync(AppResources.TituloNotificacion, AppResources.SinConexionRed);
            }
            catch (CancelTaskException)
            {
                //Cancelo la task general
            }
            catch (Exception ex)
            {
                // This method has no ServiceAuthenticationException catch, so such an exception
                // lands here and shows its Message rather than its Content.
                await App.NotificationService.MostrarAlertaAsync(AppResources.TituloNotificacion, ex.Message);
            }
        }

        #endregion
    }
}
