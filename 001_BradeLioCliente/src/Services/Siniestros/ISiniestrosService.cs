/*
 * Declares four asynchronous operations that return ResultadoServicio: creation from a
 * ReporteSiniestroDTO, a SiniestroDTO list by client Guid, a DetalleSiniestroDTO fetch, and adding
 * a SiniestroComentarioDTO.
 */
using BradeLio.Cliente.Models.Objetos;
using BradeLio.Cliente.Models.Services;
using System;
using System.Threading;
using System.Threading.Tasks;

namespace BradeLio.Cliente.Services.Siniestros
{
    public interface ISiniestrosService
    {
        Task<ResultadoServicio<RespuestaSimpleServicio>> CrearSiniestroAsync(ReporteSiniestroDTO siniestro, CancellationToken ct);
        Task<ResultadoServicio<SiniestroDTO>> ObtenerListaSiniestrosAsync(Guid guidCliente, CancellationToken ct);
        /// <summary>
        /// Keyed by guidReporteSiniestro rather than the guidCliente that the list query takes.
        /// </summary>
        Task<ResultadoServicio<DetalleSiniestroDTO>> ObtenerDetalleSiniestroAsync(Guid guidReporteSiniestro, CancellationToken ct);
        Task<ResultadoServicio<RespuestaSimpleServicio>> AgregarComentarioSiniestroAsync(SiniestroComentarioDTO model, CancellationToken ct);
    }
}
