/*
 * Drives a lock and unlock toggle for the operation password screen. DesbloquearClaveAsync
 * switches between a locked state and one of two unlocked states: after a successful fingerprint
 * check when fingerprint login is enabled in settings, or directly, with the password entry shown,
 * when it is not. Locking again resets every flag and clears the password. ModificarAsync opens
 * the page that edits the operation password.
 */
using System;
using System.Threading.Tasks;
using System.Windows.Input;
using BradeLio.Cliente.Exceptions;
using BradeLio.Cliente.Helpers;
using BradeLio.Cliente.Helpers.Base;
using BradeLio.Cliente.Resources;
using BradeLio.Cliente.Views;
using Xamarin.Forms;

namespace BradeLio.Cliente.ViewModels
{
    public class ClaveOperacionViewModel : BaseViewModel
    {
        #region PROPIEDADES Y VARIABLES

        private readonly FingerprintHelper fingerprintHelper;

        /// <summary>
        /// Booleans start false, so a new instance begins unlocked; the first DesbloquearClaveAsync
        /// call takes the locking branch unless Locked is set to true before it.
        /// </summary>
        private bool locked { get; set; }
        public bool Locked
        {
            get { return locked; }
            set
            {
                locked = value;
                SetPropertyChanged(nameof(Locked));
            }
        }

        private bool mostrarEntryContrasenia { get; set; }
        public bool MostrarEntryContrasenia
        {
            get { return mostrarEntryContrasenia; }
            set
            {
                mostrarEntryContrasenia = value;
                SetPropertyChanged(nameof(MostrarEntryContrasenia));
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

        private bool unlockedBiometrics { get; set; }
        public bool UnlockedBiometrics
        {
            get { return unlockedBiometrics; }
            set
            {
                unlockedBiometrics = value;
                SetPropertyChanged(nameof(UnlockedBiometrics));
            }
        }

        public ICommand DesbloquearClaveCommand => new Command(async () => await DesbloquearClaveAsync());

        #endregion

        public ClaveOperacionViewModel()
        {
            // The helper comes from the ServiceLocator stored under the Locator key in the
            // application resources, so constructing this view model needs Application.Current
            // with that resource already in place.
            fingerprintHelper = ((ServiceLocator)Application.Current.Resources["Locator"]).FingerprintHelper;
        }

        #region METODOS
        private async Task DesbloquearClaveAsync()
        {
            try
            {
                if (Locked)
                {
                    if (Settings.FingerprintHabilitado)
                    {
                        // If the fingerprint check returns false nothing changes and the screen
                        // stays locked, with no alert shown.
                        if (await fingerprintHelper.LoginFingerprintAsync(AppResources.MensajeFingerprintUno))
                        {
                            Locked = false;
                            UnlockedBiometrics = true;
                        }
                    }
                    else
                    {
                        // Without fingerprint login, unlocking only reveals the password entry,
                        // and UnlockedBiometrics stays false.
                        Locked = false;
                        MostrarEntryContrasenia = true;
                    }
                }
                else
                {
                    // Locking resets all three flags and nulls Contrasenia, so a typed password
                    // does not survive a lock and unlock cycle.
                    Locked = true;
                    MostrarEntryContrasenia = false;
                    UnlockedBiometrics = false;
                    Contrasenia = null;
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
                await App.NotificationService.MostrarAlertaAsync(AppResources.TituloNotificacion, ex.Message);
            }
        }

        public async Task ModificarAsync()
        {
            // There is no try/catch here: a navigation exception propagates to the caller, after
            // Busy has been disposed.
            using (new Busy(this))
            {
                await App.MasterDetail.Detail.Navigation.PushAsync(new EditarClaveOperacionPage());
            }
        }
        #endregion
    }
}
