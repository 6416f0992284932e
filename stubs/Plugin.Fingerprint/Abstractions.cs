// Stands in for Plugin.Fingerprint's abstractions (IFingerprint, AuthenticationType, the request and result
// types), which are not served here. Only the members the app calls.
using System.Threading;
using System.Threading.Tasks;

namespace Plugin.Fingerprint.Abstractions
{
    public enum AuthenticationType
    {
        None,
        Fingerprint,
        Face
    }

    /// <summary>
    /// The real plugin's enum starts with Unknown and also has Canceled, TooManyAttempts and other
    /// values. Here the default Status is Succeeded, so a new result reads as Authenticated.
    /// </summary>
    public enum FingerprintAuthenticationResultStatus
    {
        Succeeded,
        Failed,
        NotAvailable
    }

    public class AuthenticationRequestConfiguration
    {
        public AuthenticationRequestConfiguration(string title, string reason)
        {
            Title = title;
            Reason = reason;
        }

        public string Title { get; }

        public string Reason { get; }
    }

    public class FingerprintAuthenticationResult
    {
        public bool Authenticated => Status == FingerprintAuthenticationResultStatus.Succeeded;

        public FingerprintAuthenticationResultStatus Status { get; set; }
    }

    public interface IFingerprint
    {
        Task<bool> IsAvailableAsync(bool allowAlternativeAuthentication = false);

        Task<AuthenticationType> GetAuthenticationTypeAsync();

        Task<FingerprintAuthenticationResult> AuthenticateAsync(AuthenticationRequestConfiguration authRequestConfig, CancellationToken cancellationToken = default);
    }
}
