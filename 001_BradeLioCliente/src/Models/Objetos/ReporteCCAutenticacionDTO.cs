/*
 * Authentication section of a credit report query, linked back through GuidConsultaReporteCredito,
 * with its numbers and status.
 */
using System;

namespace BradeLio.Cliente.Models.Objetos
{
    public class ReporteCCAutenticacionDTO
    {
        public Guid GuidReporteCCAutenticacion { get; set; }
        public Guid GuidConsultaReporteCredito { get; set; }
        public string NumeroAutenticacion { get; set; }
        public string NumeroSolicitud { get; set; }
        public bool EstatusAutenticacion { get; set; }
    }
}
