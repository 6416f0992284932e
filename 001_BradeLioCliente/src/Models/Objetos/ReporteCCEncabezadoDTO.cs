/*
 * Header of a credit report query: consult folios, grantor key and whether a file was found for
 * the person.
 */
using System;

namespace BradeLio.Cliente.Models.Objetos
{
    public class ReporteCCEncabezadoDTO
    {
        public Guid GuidReporteCCEncabezado { get; set; }
        public Guid GuidConsultaReporteCredito { get; set; }
        public string FolioConsultaOtorgante { get; set; }
        public int ClaveOtorgante { get; set; }
        public bool ExpedienteEncontrado { get; set; }
        public string FolioConsulta { get; set; }      
    }
}
