// Stands in for Plugin.Fingerprint (CrossFingerprint and the device's sensor), which is not served here.
// There is no sensor: FingerprintSimulado answers "not available" and fails every authentication unless a
// test sets Disponible / Autenticar (or assigns CrossFingerprint.Current).
using System;
using System.Threading;
using System.Threading.Tasks;
using Plugin.Fingerprint.Abstractions;

namespace Plugin.Fingerprint
{
    public static class CrossFingerprint
    {
        public static IFingerprint Current { get; set; } = new FingerprintSimulado();

        /// <summary>
        /// Android side (MainActivity): the dialog fragment type the prompt would use. Only kept.
        /// </summary>
        public static Type DialogFragmentType { get; private set; }

        /// <summary>
        /// Android side (MainActivity): gives the activity the prompt would show on. Only kept.
        /// </summary>
        public static Func<object> CurrentActivityResolver { get; private set; }

        public static void SetDialogFragmentType<TFragment>()
        {
            DialogFragmentType = typeof(TFragment);
        }

        public static void SetCurrentActivityResolver(Func<object> resolver)
        {
            CurrentActivityResolver = resolver;
        }
    }

    /// <summary>
    /// The device stand-in: no sensor unless Disponible; an authentication succeeds only when Disponible and Autenticar.
    /// </summary>
    public class FingerprintSimulado : IFingerprint
    {
        public bool Disponible { get; set; }

        public bool Autenticar { get; set; }

        public AuthenticationType Tipo { get; set; } = AuthenticationType.Fingerprint;

        public Task<bool> IsAvailableAsync(bool allowAlternativeAuthentication = false)
        {
            return Task.FromResult(Disponible);
        }

        public Task<AuthenticationType> GetAuthenticationTypeAsync()
        {
            return Task.FromResult(Disponible ? Tipo : AuthenticationType.None);
        }

        public Task<FingerprintAuthenticationResult> AuthenticateAsync(AuthenticationRequestConfiguration authRequestConfig, CancellationToken cancellationToken = default)
        {
            var estado = !Disponible ? FingerprintAuthenticationResultStatus.NotAvailable
                : Autenticar ? FingerprintAuthenticationResultStatus.Succeeded : FingerprintAuthenticationResultStatus.Failed;
            return Task.FromResult(new FingerprintAuthenticationResult { Status = estado });
        }
    }
}
