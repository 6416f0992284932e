/*
 * One inquiry entry from a credit report. It records when the inquiry was made, by which grantor
 * and with what contact data, plus the credit type, currency key, amount and responsibility type.
 */
using System;

namespace BradeLio.Cliente.Models.Objetos
{
    public class ReporteCCConsultaEfectuadaDTO
    {
        public Guid GuidReporteCCConsultaEfectuada { get; set; }
        public Guid GuidConsultaReporteCredito { get; set; }
        public DateTime FechaConsulta { get; set; }
        public string ClaveOtorgante { get; set; }
        public string NombreOtorgante { get; set; }
        public string DireccionOtorgante { get; set; }
        public string TelefonoOtorgante { get; set; }
        public string TipoCredito { get; set; }
        public string ClaveUnidadMonetaria { get; set; }
        /// <summary>
        /// decimal keeps the amount exact, unlike the float values in DatosGraficasDTO.
        /// </summary>
        public decimal ImporteCredito { get; set; }
        public string TipoResponsabilidad { get; set; }
        public string IdDomicilio { get; set; }
        public string Servicios { get; set; }
    }
}
