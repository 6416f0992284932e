/*
 * State catalog entry with its codes, chart key and postal-code range, held as a first and a last
 * int.
 */
using System;

namespace BradeLio.Cliente.Models.Objetos
{
    public class CatalogoEstadoRepublicaDTO    
    {
        public System.Guid GuidEstadoRepublica { get; set; }
        public string Clave { get; set; }
        public string Estado { get; set; }
        public string ClaveGrafica { get; set; }
        public int CodigoPostalInicial { get; set; }
        public int CodigoPostalFinal { get; set; }
    }
}
