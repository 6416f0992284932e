/*
 * Describes one credit report query for a client: its provider, report date, score and whether it
 * was reported. FechaReportado and GuidReporteIncidente are nullable, so they can stay empty.
 */
using BradeLio.Cliente.Models.Enumerators;
using System;

namespace BradeLio.Cliente.Models.Objetos
{
    public class ConsultaReporteCreditoDTO
    {
        public Guid GuidConsultaReporteCredito { get; set; }
        public Guid GuidCliente { get; set; }
        public ClienteGeneralDTO Cliente { get; set; }
        public TipoProveedor TipoProvedor { get; set; }
        public DateTime FechaReporte { get; set; }
        public int Score { get; set; }
        public bool EsReportado { get; set; }
        public DateTime? FechaReportado { get; set; }
        public Guid? GuidReporteIncidente { get; set; }
    }
}
