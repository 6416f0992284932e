/*
 * Declares seven asynchronous operations, each taking a CancellationToken and returning a
 * ResultadoServicio of a DTO. Two are parameterless ReporteCreditoDTO queries. The rest take a
 * Guid or a VerificaNipDTO, and three of them return RespuestaSimpleServicio rather than domain
 * data.
 */
using BradeLio.Cliente.Models.Objetos;
using BradeLio.Cliente.Models.Services;
using System;
using System.Threading;
using System.Threading.Tasks;

namespace BradeLio.Cliente.Services.ReporteCredito
{
    public interface IReporteCreditoService
    {
        Task<ResultadoServicio<ReporteCreditoDTO>> ObtenerReporteAsync(CancellationToken ct);
        Task<ResultadoServicio<ReporteCreditoDTO>> ObtenerListaReportesAsync(CancellationToken ct);
        Task<ResultadoServicio<PersonaRespuestaDTO>> ObtenerDetalleReporteCreditoAsync(Guid guidConsultaReporteCredito, CancellationToken ct);
        Task<ResultadoServicio<ExposicionResumenCoincidenciaDTO>> ObtenerListaCoincidenciasAsync(Guid guidCliente, CancellationToken ct);
        Task<ResultadoServicio<RespuestaSimpleServicio>> AsignarLeidaCoincidecniaAsync(Guid guidExposicionResumenCoincidencia, CancellationToken ct);
        /// <summary>
        /// Takes a guidConsultaReporteCredito, the same key that ObtenerDetalleReporteCreditoAsync
        /// uses, not the guidExposicionResumenCoincidencia that AsignarLeidaCoincidecniaAsync
        /// takes.
        /// </summary>
        Task<ResultadoServicio<RespuestaSimpleServicio>> ElimarCoincidenciaAsync(Guid guidConsultaReporteCredito, CancellationToken ct);
        Task<ResultadoServicio<RespuestaSimpleServicio>> SolicitaReporteCreditoConNipAsync(VerificaNipDTO nip, CancellationToken ct);
    }
}
