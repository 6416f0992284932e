/*
 * Drives the sign-in screen. The typed password is encrypted and sent with the stored login
 * number, then the fingerprint and user-validation helpers run, and their terms-and-conditions
 * state is copied into bindable properties for the view. A biometric path reuses the password
 * saved by an earlier successful sign-in to run the same flow. The two helpers come from the
 * app-wide ServiceLocator resource rather than the constructor, and all sign-in errors end as
 * alerts except cancellations.
 */
using System;
using System.Threading.Tasks;
using System.Windows.Input;
using BradeLio.Cliente.Exceptions;
using BradeLio.Cliente.Helpers;
using BradeLio.Cliente.Helpers.Base;
using BradeLio.Cliente.Models.Enumerators;
using BradeLio.Cliente.Models.Objetos;
using BradeLio.Cliente.Models.Security;
using BradeLio.Cliente.Resources;
using BradeLio.Cliente.Services.Login;
using BradeLio.Cliente.Views;
using Xamarin.Forms;

namespace BradeLio.Cliente.ViewModels
{
    public class IngresoViewModel : BaseViewModel
    {
        private readonly ILoginService loginService;
        private readonly LoginHelper loginHelper;
        private readonly FingerprintHelper fingerprintHelper;

        private string numeroTelefono { get; set; }
        public string NumeroTelefono
        {
            get { return numeroTelefono; }
            set
            {
                numeroTelefono = value;
                SetPropertyChanged("NumeroTelefono");
            }
        }

        private string contrasenia { get; set; }
        public string Contrasenia
        {
            get { return contrasenia; }
            set
            {
                contrasenia = value;
                SetPropertyChanged("Contrasenia");
            }
        }

        private bool mostrarTerminos { get; set; }
        public bool MostrarTerminos
        {
            get { return mostrarTerminos; }
            set
            {
                mostrarTerminos = value;
                SetPropertyChanged("MostrarTerminos");
            }
        }

        private TerminoCondicionDTO terminosYCondiciones { get; set; }
        public TerminoCondicionDTO TerminosYCondiciones
        {
            get { return terminosYCondiciones; }
            set
            {
                terminosYCondiciones = value;
                SetPropertyChanged("TerminosYCondiciones");
            }
        }

        private bool terminosAceptados { get; set; }
        public bool TerminosAceptados
        {
            get { return terminosAceptados; }
            set
            {
                terminosAceptados = value;
                SetPropertyChanged("TerminosAceptados");
            }
        }

        public ICommand OlvideContraseniaCommand
        {
            get
            {
                return new Command(async () => await OlvideContraseniaAsync());
            }
        }

        public ICommand AceptarTerminosCommand
        {
            get
            {
                return new Command(() => AceptarTerminos());
            }
        }

        public IngresoViewModel(ILoginService loginServices)
        {
            this.loginService = loginServices;
            // Requires Application.Current.Resources to hold a ServiceLocator under the key
            // Locator; a missing key or another type throws here, during construction.
            loginHelper = ((ServiceLocator)global::Xamarin.Forms.Application.Current.Resources["Locator"]).LoginHelper;
            fingerprintHelper = ((ServiceLocator)global::Xamarin.Forms.Application.Current.Resources["Locator"]).FingerprintHelper;
        }

        public async Task IngresarAsync()
        {
            try
            {
                using (new Busy(this))
                {
                    // The number comes from Settings.NumeroLogin, not from the NumeroTelefono
                    // property, and only the encrypted form of Contrasenia is passed to the
                    // service.
                    AccesoDatos usuario = await loginService.IngresarAsync(Settings.NumeroLogin, ClaseCifrado.CifraString(Contrasenia), CancellationToken);
                    // These settings are written only after IngresarAsync returns without
                    // throwing, so a rejected login leaves the previous values in place;
                    // LoginFingerprintAsync later reads Settings.Contrasenia back.
                    Settings.Contrasenia = Contrasenia;

                    Settings.NumeroTelefono = Settings.NumeroLogin;

                    await fingerprintHelper.ValidarFingerprintAsync();

                    await loginHelper.ValidarUsuarioAsync(usuario, CancellationToken);

                    // Read only after ValidarUsuarioAsync returns, so the view gets whatever terms
                    // state the helper holds at that point.
                    TerminosYCondiciones = loginHelper.TerminosYCondiciones;
                    MostrarTerminos = loginHelper.MostrarTerminos;
                }
            }
            catch (ServiceAuthenticationException ex)
            {
                await App.NotificationService.MostrarAlertaAsync(AppResources.TituloNotificacion, ex.Content);
                // Only an authentication failure clears the typed password; connectivity and other
                // errors keep it so the user can retry.
                Contrasenia = string.Empty;
            }
            catch (ServiceConectivityException)
            {
                await App.NotificationService.MostrarAlertaAsync(AppResources.TituloNotificacion, AppResources.SinConexionRed);
            }
            catch (CancelTaskException)
            {
            }
            catch (Exception ex)
            {
                await App.NotificationService.MostrarAlertaAsync(AppResources.TituloNotificacion, ex.Message);
            }
        }

        private void AceptarTerminos()
        {
            // Each call flips the flag, so the command acts as a checkbox toggle.
            TerminosAceptados = !TerminosAceptados;
        }

        public async Task ConfirmarTerminosAsync()
        {
            // There is no catch here, so errors from AceptarTerminosAsync reach the caller, though
            // Busy is still disposed.
            using (new Busy(this))
            {
                await loginHelper.AceptarTerminosAsync(CancellationToken);
            }
        }

        private async Task OlvideContraseniaAsync()
        {
            await App.MasterDetail.Detail.Navigation.PushAsync(new IngresarTelefonoPage());
        }

        public async Task LoginFingerprintAsync()
        {
            // Does nothing unless biometrics were enabled in settings and the helper reports a
            // successful check.
            if (Settings.FingerprintHabilitado)
            {
                if( await fingerprintHelper.LoginFingerprintAsync(AppResources.MensajeFingerprintDos))
                {
                    Contrasenia = Settings.Contrasenia;
                    // IngresarAsync catches the exceptions from its own try block, so the next
                    // line also runs after a failed login and the stored password does not stay in
                    // the bound property.
                    await IngresarAsync();
                    Contrasenia = string.Empty;
                }
            }
        }
    }
}
