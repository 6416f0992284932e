/*
 * Detailed view of a reported claim. It shares most fields with SiniestroDTO and adds a comment
 * thread of ZendeskComentariosDTO items and a follow-up ticket state. FechaCierre is nullable, so
 * a claim can carry no closing date.
 */
using System;
using System.Collections.Generic;

namespace BradeLio.Cliente.Models.Objetos
{
    public class DetalleSiniestroDTO
    {
        public Guid GuidReportSiniestro { get; set; }
        public Guid GuidCliente { get; set; }
        public DateTime FechaReporte { get; set; }
        public string NumeroReporte { get; set; }
        public string Institucion { get; set; }
        public string Tipo { get; set; }
        public string EstadoTicket { get; set; }
        public bool EsVigente { get; set; }
        public List<ZendeskComentariosDTO> Comentarios { get; set; }
        public string NombreSiniestro { get; set; }
        public bool EsConsulta { get; set; }
        public DateTime? FechaCierre { get; set; }
        public Enumerators.EstadoSeguimientoTicket EstadoSeguimientoTicket { get; set; }
    }
}
