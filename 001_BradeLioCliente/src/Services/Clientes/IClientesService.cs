/*
 * Declares the client-account operations the view models depend on. Every method takes a
 * CancellationToken and returns a ResultadoServicio<T> wrapping either a single item or a list.
 */
using BradeLio.Cliente.Models.Objetos;
using BradeLio.Cliente.Models.Services;
using System.Threading;
using System.Threading.Tasks;

namespace BradeLio.Cliente.Services.Clientes
{
    /// <summary>
    /// Implemented by ClientesService and injected into the view models through their constructors.
    /// </summary>
    public interface IClientesService
    {
        Task<ResultadoServicio<ConceptoPagoDTO>> ObtenerConceptosEstatusAsync(CancellationToken cancellationToken);
        Task<ResultadoServicio<ClienteServicioDTO>> ObtenerServicioClienteAsync(string guidCliente, CancellationToken cancellationToken);
        Task<ResultadoServicio<ClienteGeneralDTO>> ActualizarInformacionClienteAsync(ConsumidorParcial consumidorParcial, CancellationToken cancellationToken);
        Task<ResultadoServicio<ValidaServicioModelDTO>> ValidaServicioGeneralAsync(CancellationToken cancellationToken);
        Task<ResultadoServicio<EditarClaveOperacionDTO>> EditarClaveOperacionAsync(EditarClaveOperacionDTO editarClaveOperacion, CancellationToken cancellationToken);
        Task<ResultadoServicio<TipoMetodoPagoValoresListDTO>> ObtenerTipoMetodosPagoAsync(CancellationToken cancellationToken);
        Task<ResultadoServicio<DolarDTO>> ObtenerDolarCotizadoAsync(CancellationToken cancellationToken);
        Task<ResultadoServicio<AccountTransferStatement>> ObtenerEstadosCuentaAsync(CancellationToken cancellationToken);
        /// <summary>
        /// The account argument is sent as the folio query value of the PDF request.
        /// </summary>
        Task<ResultadoServicio<AccountTransferStatement>> GetPDFAsync(string account, CancellationToken cancellationToken);
        /// <summary>
        /// Receives the whole statement object, which is posted to record a download.
        /// </summary>
        Task<ResultadoServicio<AccountTransferStatement>> RegistraEdoCtaDownAsync(AccountTransferStatement account, CancellationToken cancellationToken);
        /// <summary>
        /// Asynchronous like the rest, even though its name lacks the Async suffix.
        /// </summary>
        Task<ResultadoServicio<ConsumidorEquipo>> ConsultaEquipoInstalado(string noContrato, int noServicio, CancellationToken cancellationToken);

    }
}
