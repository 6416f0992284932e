/*
 * One comment from a Zendesk ticket with its date, text, author id and name, and author type.
 */
using System;

namespace BradeLio.Cliente.Models.Objetos
{
    public class ZendeskComentariosDTO
    {
        public DateTime FechaComentario { get; set; }
        public string Comentario { get; set; }
        public string IdentificadorAutor { get; set; }
        public string NombreAutor { get; set; }
        public Enumerators.TipoAutor TipoAutor { get; set; }
    }
}
