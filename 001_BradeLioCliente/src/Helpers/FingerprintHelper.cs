using System.Threading.Tasks;
using BradeLio.Cliente.Resources;
using Plugin.Fingerprint;
using Plugin.Fingerprint.Abstractions;

namespace BradeLio.Cliente.Helpers
{
    /// <summary>
    /// Biometric prompt of the device, used to sign in with the stored password, to switch
    /// biometric sign-in on or off and to show the operation key.
    /// </summary>
    public class FingerprintHelper
    {
        /// <summary>
        /// Asks for the fingerprint with <paramref name="mensaje"/> as the reason; true when it
        /// matched. Without a sensor, or after a failed reading, the user is told what to do.
        /// </summary>
        public async Task<bool> LoginFingerprintAsync(string mensaje)
        {
            if (!await CrossFingerprint.Current.IsAvailableAsync(false))
            {
                await App.NotificationService.MostrarAlertaAsync(AppResources.TituloNotificacion, AppResources.ConfirmacionHabilitarFingerprint);
                return false;
            }

            FingerprintAuthenticationResult resultado = await CrossFingerprint.Current.AuthenticateAsync(
                new AuthenticationRequestConfiguration(AppResources.TituloNotificacion, mensaje));

            if (resultado.Status == FingerprintAuthenticationResultStatus.Failed)
            {
                await App.NotificationService.MostrarAlertaAsync(AppResources.TituloNotificacion, AppResources.MensajeFingerprintError);
            }
            return resultado.Authenticated;
        }

        /// <summary>
        /// Run after each sign-in: biometric sign-in stays on only while the device still offers it,
        /// because the operation key screen and the sign-in page rely on the prompt alone.
        /// </summary>
        public async Task ValidarFingerprintAsync()
        {
            if (Settings.FingerprintHabilitado && !await CrossFingerprint.Current.IsAvailableAsync(false))
            {
                Settings.FingerprintHabilitado = false;
            }
        }
    }
}
