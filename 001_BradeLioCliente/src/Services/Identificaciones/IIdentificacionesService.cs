/*
 * Declares operations on identifications in the customer's wallet: adding, listing, editing,
 * deleting and reporting an item, plus reporting, recovering or creating the whole wallet. Item
 * calls take a ContenidoCarteraDTO and wallet-wide calls take a ReporteCarteraDTO; all of them
 * return ResultadoServicio and can be cancelled.
 */
using System;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using BradeLio.Cliente.Contracts;
using BradeLio.Cliente.Helpers.Configuracion;
using BradeLio.Cliente.Models.Objetos;
using BradeLio.Cliente.Models.Services;

namespace BradeLio.Cliente.Services.Identificaciones
{
    public interface IIdentificacionesService
    {
        Task<ResultadoServicio<ContenidoCarteraDTO>> AgregarIdentificacionAsync(ContenidoCarteraDTO clienteIdentificacion, CancellationToken ct);

        /// <summary>
        /// estaEnCartera is a nullable bool placed after the token with no default, so callers must
        /// always pass it, null included.
        /// </summary>
        Task<ResultadoServicio<CarteraIdentificacionDTO<ContenidoCarteraDTO>>> ObtenerIdentificacionesAsync(Guid guidCliente, CancellationToken ct, bool? estaEnCartera);

        Task<ResultadoServicio<ContenidoCarteraDTO>> EditarIdentificacionAsync(ContenidoCarteraDTO clienteIdentificacion, CancellationToken ct);

        Task<ResultadoServicio<RespuestaSimpleServicio>> ReporteIdentificacionAsync(ReporteContenidoCarteraDTO reporte, CancellationToken ct);

        Task<ResultadoServicio<RespuestaSimpleServicio>> ElimnarIdentificacionAsync(ContenidoCarteraDTO clienteIdentificacion, CancellationToken ct);

        Task<ResultadoServicio<RespuestaSimpleServicio>> ReporteCarteraAsync(ReporteCarteraDTO reporte, CancellationToken ct);

        Task<ResultadoServicio<RespuestaSimpleServicio>> RecuperarCarteraAsync(ReporteCarteraDTO reporte, CancellationToken ct);

        Task<ResultadoServicio<RespuestaSimpleServicio>> NuevaCarteraAsync(ReporteCarteraDTO modelo, CancellationToken cancellationToken);
    }
}
