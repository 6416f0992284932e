using System.Threading;
using System.Threading.Tasks;
using BradeLio.Cliente.Models.Openpay;

namespace BradeLio.Cliente.Contracts
{
    /// <summary>
    /// Object library interface
    /// </summary>
    public interface IOpenpay
    {
        /// <summary>
        /// Create DeviceSessionId.
        /// </summary>
        Task<string> CreateDeviceSessionIdAsync();

        /// <summary>
        /// Create a token from the card.
        /// </summary>
        /// <param name="card">Data card.</param>
        /// <param name="ct">Cancel token</param>
        Task<Token> CreateTokenFromCardAsync(Card card, CancellationToken ct);

        /// <summary>
        /// Get a token from the token identifier.
        /// </summary>
        /// <param name="id">Identifier of token.</param>
        Task<Token> GetTokenFromIdAsync(string id, CancellationToken ct);
    }
}
