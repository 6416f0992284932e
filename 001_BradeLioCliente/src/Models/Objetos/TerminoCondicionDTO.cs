/*
 * Terms and conditions text with the date of the terms and their publication date.
 */
using System;

namespace BradeLio.Cliente.Models.Objetos
{
    public class TerminoCondicionDTO
    {
        public Guid GuidTerminoCondicion { get; set; }
        public string DescripcionTerminos { get; set; }
        public DateTime FechaTerminos { get; set; }
        public DateTime FechaPublicacion { get; set; }
    }
}
