/*
 * Reports an incident of a given type, with a description, for the client in GuidCliente.
 */
using BradeLio.Cliente.Models.Enumerators;
using System;

namespace BradeLio.Cliente.Models.Objetos
{
    public class ReporteCarteraDTO
    {
        public Guid GuidCliente { get; set; }
        public TipoIncidente TipoIncidente { get; set; }       
        public string DescripcionIncidente { get; set; }
    }
}
