/*
 * One breach found for a checked e-mail: site domain and name, detection date and record creation
 * date.
 */
using System;

namespace BradeLio.Cliente.Models.Objetos
{
    public class CorreoBreacheDTO
    {
        public Guid GuidUrlResultado { get; set; }
        public DateTime FechaDeteccion { get; set; }
        public string Dominio { get; set; }
        public string Nombre { get; set; }
        public DateTime FechaCreacion { get; set; }
    }
}
