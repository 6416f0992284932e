/*
 * Declares five asynchronous operations over ContenidoCarteraDTO, each returning a
 * ResultadoServicio. Add and edit return the DTO, while delete and the ReporteContenidoCarteraDTO
 * call return RespuestaSimpleServicio.
 */
using BradeLio.Cliente.Models.Objetos;
using BradeLio.Cliente.Models.Services;
using System;
using System.Threading;
using System.Threading.Tasks;

namespace BradeLio.Cliente.Services.Tarjetas
{
    public interface ITarjetasService
    {
        /// <summary>
        /// estaEnCartera defaults to null, so callers may omit it. It comes after the
        /// CancellationToken, unlike the other methods, where the token is last.
        /// </summary>
        Task<ResultadoServicio<CarteraIdentificacionDTO<ContenidoCarteraDTO>>> ObtenerTarjetasAsync(Guid guidCliente, CancellationToken ct, bool? estaEnCartera = null);
        Task<ResultadoServicio<ContenidoCarteraDTO>> AgregarTarjetaAsync(ContenidoCarteraDTO clienteTarjeta, CancellationToken ct);
        Task<ResultadoServicio<RespuestaSimpleServicio>> ElimnarTarjetaAsync(ContenidoCarteraDTO clienteTarjeta, CancellationToken ct);
        Task<ResultadoServicio<ContenidoCarteraDTO>> EditarTarjetaAsync(ContenidoCarteraDTO clienteTarjeta, CancellationToken ct);
        Task<ResultadoServicio<RespuestaSimpleServicio>> ReporteTarjetaAsync(ReporteContenidoCarteraDTO reporte, CancellationToken ct);
    }
}
