/*
 * Identity section of a credit report: names, birth date, RFC and CURP identifiers, social
 * security number, civil and family data and a contact email.
 */
using System;

namespace BradeLio.Cliente.Models.Objetos
{
    public class ReporteCCNombreDTO
    {
        public Guid GuidReporteCCNombre { get; set; }
        public Guid GuidConsultaReporteCredito { get; set; }
        public string ApellidoPaterno { get; set; }
        public string ApellidoMaterno { get; set; }
        public string ApellidoAdicional { get; set; }
        public string Nombres { get; set; }
        public DateTime FechaNacimiento { get; set; }
        public string RFC { get; set; }
        public string CURP { get; set; }
        public string NumeroSeguridadSocial { get; set; }
        public string Nacionalidad { get; set; }
        public int Residencia { get; set; }
        public string EstadoCivil { get; set; }
        public string Sexo { get; set; }
        public string ClaveElectorIFE { get; set; }
        public int NumeroDependientes { get; set; }
        /// <summary>
        /// This is non-nullable, so a person with no death date carries default(DateTime) when the
        /// value is absent.
        /// </summary>
        public DateTime FechaDefuncion { get; set; }
        public string Email { get; set; }

    }
}
