/*
 * Frequently asked question entry linked to its category both by Guid and by the
 * CategoriaPreguntaDTO object. It derives from BaseNotify but raises no notifications itself.
 */
using BradeLio.Cliente.Helpers.Base;
using System;

namespace BradeLio.Cliente.Models.Objetos
{
    public class PreguntaFrecuenteDTO: BaseNotify
    {
        public Guid GuidPregunta { get; set; }
        public Guid GuidPreguntaCategoria { get; set; }
        public CategoriaPreguntaDTO PreguntaCategoria { get; set; }
        public string TextoPregunta { get; set; }
        public string TextoRespuesta { get; set; }
    }
}
