/*
 * Privacy notice text with its notice date and publication date; no logic.
 */
using System;

namespace BradeLio.Cliente.Models.Objetos
{
    public class AvisoPrivacidadDTO
    {
        public Guid GuidAvisoPrivacidad { get; set; }
        public string DescripcionAviso { get; set; }
        public DateTime FechaAvisoPrivacidad { get; set; }
        public DateTime FechaPublicacion { get; set; }
    }
}
