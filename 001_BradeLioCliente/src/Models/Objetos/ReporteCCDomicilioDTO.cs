/*
 * One address from a credit report. It holds location parts, postal code, phone, type codes and
 * dates, plus counts of the grantors that loaded or queried it.
 */
using System;

namespace BradeLio.Cliente.Models.Objetos
{
    public class ReporteCCDomicilioDTO
    {
        public Guid GuidReporteCCDomicilio { get; set; }
        public Guid GuidConsultaReporteCredito { get; set; }
        public string Direccion { get; set; }
        public string ColoniaPoblacion { get; set; }
        public string DelegacionMunicipio { get; set; }
        public string Ciudad { get; set; }
        public string Estado { get; set; }
        public string CP { get; set; }
        public DateTime FechaResidencia { get; set; }
        public string NumeroTelefono { get; set; }
        public string TipoDomicilio { get; set; }
        public string TipoAsentamiento { get; set; }
        public DateTime FechaRegistroDomicilio { get; set; }
        public int TipoAltaDomicilio { get; set; }
        public int NumeroOtorgantesCarga { get; set; }
        public int NumeroOtorgantesConsulta { get; set; }
        /// <summary>
        /// This is an int here, while the account and inquiry DTOs store IdDomicilio as a string,
        /// so matching them needs a conversion.
        /// </summary>
        public int IdDomicilio { get; set; }
        public int Index { get; set; }
    }
}
