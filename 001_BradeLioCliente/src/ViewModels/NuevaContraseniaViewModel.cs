/*
 * Handles setting a new password and the terms-and-conditions step that may follow. IngresarAsync
 * encrypts the new password onto Usuario and sends it through ILoginService. On success it stores
 * the password in Settings and re-validates the user through the shared LoginHelper, then copies
 * the helper's terms data and visibility flag into bindable properties. The view can then toggle
 * acceptance and call ConfirmarTerminosAsync, which again delegates to the same LoginHelper.
 */
using BradeLio.Cliente.Exceptions;
using BradeLio.Cliente.Helpers;
using BradeLio.Cliente.Helpers.Base;
using BradeLio.Cliente.Models.Objetos;
using BradeLio.Cliente.Models.Security;
using BradeLio.Cliente.Resources;
using BradeLio.Cliente.Services.Login;
using System;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;

namespace BradeLio.Cliente.ViewModels
{
    public class NuevaContraseniaViewModel : BaseViewModel
    {
        private readonly ILoginService loginService;
        /// <summary>
        /// Taken from the app-wide ServiceLocator rather than injected, so this instance shares
        /// login state with other users of that locator.
        /// </summary>
        private readonly LoginHelper loginHelper;
        private string nuevaContrasenia { get; set; }
        public string NuevaContrasenia
        {
            get { return nuevaContrasenia; }
            set
            {
                nuevaContrasenia = value;
                SetPropertyChanged(nameof(NuevaContrasenia));
            }
        }

        private string confirmacionNuevaContrasenia { get; set; }
        public string ConfirmacionNuevaContrasenia
        {
            get { return confirmacionNuevaContrasenia; }
            set
            {
                confirmacionNuevaContrasenia = value;
                SetPropertyChanged(nameof(ConfirmacionNuevaContrasenia));
            }
        }

        private bool mostrarTerminos { get; set; }
        public bool MostrarTerminos
        {
            get { return mostrarTerminos; }
            set
            {
                mostrarTerminos = value;
                SetPropertyChanged(nameof(MostrarTerminos));
            }
        }

        private TerminoCondicionDTO terminosYCondiciones { get; set; }
        public TerminoCondicionDTO TerminosYCondiciones
        {
            get { return terminosYCondiciones; }
            set
            {
                terminosYCondiciones = value;
                SetPropertyChanged(nameof(TerminosYCondiciones));
            }
        }

        private bool terminosAceptados { get; set; }
        public bool TerminosAceptados
        {
            get { return terminosAceptados; }
            set
            {
                terminosAceptados = value;
                SetPropertyChanged(nameof(TerminosAceptados));
            }
        }

        /// <summary>
        /// Must be assigned before IngresarAsync; it carries the login data that is both modified
        /// and re-validated.
        /// </summary>
        public AccesoDatos Usuario { get; set; }
        public ICommand AceptarTerminosCommand => new Command(() => AceptarTerminos());

        public NuevaContraseniaViewModel(ILoginService loginService)
        {
            this.loginService = loginService;
            // The cast requires a "Locator" resource of type ServiceLocator to exist; otherwise
            // construction throws.
            this.loginHelper = ((ServiceLocator)Application.Current.Resources["Locator"]).LoginHelper;
        }

        public async Task IngresarAsync()
        {
            try
            {
                using (new Busy(this))
                {
                    // Only the encrypted form is placed on Usuario for the request.
                    Usuario.ContraseniaNueva = ClaseCifrado.CifraString(NuevaContrasenia);
                    var result = await loginService.ModificaContraseniaAsync(Usuario, CancellationToken);
                    if (result.ProcesoExitoso)
                    {
                        // Settings receives the entered value as typed, not the encrypted form
                        // sent above.
                        Settings.Contrasenia = NuevaContrasenia;
                        // Logs in again with the updated Usuario; the helper then holds the terms
                        // state read on the next two lines, so the order matters.
                        await loginHelper.ValidarUsuarioAsync(Usuario, CancellationToken);
                        TerminosYCondiciones = loginHelper.TerminosYCondiciones;
                        MostrarTerminos = loginHelper.MostrarTerminos;
                    }
                    else
                    {
                        await App.NotificationService.MostrarAlertaAsync(AppResources.TituloNotificacion, result.Mensaje);
                    }
                }
            }
            catch (ServiceAuthenticationException e)
            {
                // Authentication failures show the exception's Content, not its Message.
                await App.NotificationService.MostrarAlertaAsync(AppResources.TituloNotificacion, e.Content);
            }
            catch (ServiceConectivityException e)
            {
                await App.NotificationService.MostrarAlertaAsync(AppResources.TituloNotificacion, AppResources.SinConexionRed);
            }
            catch (CancelTaskException ex)
            {
            }
            catch (Exception e)
            {
                await App.NotificationService.MostrarAlertaAsync(AppResources.TituloNotificacion, e.Message);
            }
        }

        private void AceptarTerminos()
        {
            // Toggles acceptance; the value is not sent anywhere from this class.
            TerminosAceptados = !TerminosAceptados;
        }

        /// <summary>
        /// No try/catch here, so any exception from AceptarTerminosAsync reaches the caller after
        /// Busy is disposed.
        /// </summary>
        public async Task ConfirmarTerminosAsync()
        {
            using (new Busy(this))
            {
                await loginHelper.AceptarTerminosAsync(CancellationToken);
            }
        }

    }
}
