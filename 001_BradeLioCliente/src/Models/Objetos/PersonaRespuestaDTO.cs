/*
 * Aggregates one person's credit report response. It holds the header, name, addresses, jobs,
 * messages, accounts, summaries, queries made, authentication and scores, plus chart data and the
 * report metadata.
 */
using System.Collections.Generic;

namespace BradeLio.Cliente.Models.Objetos
{
    public class PersonaRespuestaDTO
    {
        public ReporteCCEncabezadoDTO Encabezado { get; set; }
        public ReporteCCNombreDTO Nombre { get; set; }
        public List<ReporteCCDomicilioDTO> Domicilios { get; set; }
        public List<ReporteCCEmpleoDTO> Empleos { get; set; }
        public List<ReporteCCMensajeDTO> Mensajes { get; set; }
        public List<ReporteCCCuentaDTO> Cuentas { get; set; }
        public List<ReporteCCResumenCuentaDTO> ResumenCuentas { get; set; }
        public List<ReporteCCConsultaEfectuadaDTO> ConsultasEfectuadas { get; set; }
        public string DeclaracionesConsumidor { get; set; }
        public ReporteCCAutenticacionDTO Autenticacion { get; set; }
        public List<ReporteCCScoreDTO> Scores { get; set; }
        public DatosGraficasDTO DatosGraficaAnalisisDeudas { get; set; }
        public ReporteCreditoDTO ConsultaReporte { get; set; }
        /// <summary>
        /// Uses the same account type as Cuentas, in a separate list of problem accounts.
        /// </summary>
        public List<ReporteCCCuentaDTO> CuentasConProblemas { get; set; }
    }
}
