/*
 * Summary of a reported claim: report date and number, institution, type, link URL, ticket state,
 * and whether it is current or a query.
 */
using System;

namespace BradeLio.Cliente.Models.Objetos
{
    public class SiniestroDTO
    {
        public Guid GuidReportSiniestro { get; set; }
        public Guid GuidCliente { get; set; }
        public DateTime FechaReporte { get; set; }
        public string NumeroReporte { get; set; }
        public string Institucion { get; set; }
        public string Tipo { get; set; }
        public string URL { get; set; }
        public string EstadoTicket { get; set; }
        public bool EsVigente { get; set; }
        public string NombreSiniestro { get; set; }
        public bool EsConsulta { get; set; }

    }
}
