/*
 * A message from a credit report query, with a numeric type and its legend text.
 */
using System;

namespace BradeLio.Cliente.Models.Objetos
{
    public class ReporteCCMensajeDTO
    {
        public Guid GuidReporteCCMensaje { get; set; }
        public Guid GuidConsultaReporteCredito { get; set; }
        public int TipoMensaje { get; set; }
        public string Leyenda { get; set; }
        
    }
}
