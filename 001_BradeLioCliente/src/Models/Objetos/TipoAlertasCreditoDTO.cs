/*
 * One credit alert type from a provider, with name, type, description and value. Seleccionada is a
 * plain property that raises no change notification.
 */
using BradeLio.Cliente.Models.Enumerators;
using System;

namespace BradeLio.Cliente.Models.Objetos
{
    public class TipoAlertasCreditoDTO
    {
        public Guid GuidTipoAlertasCredito { get; set; }
        public TipoProveedor TipoProvedor { get; set; }
        public string NombreAlerta { get; set; }
        public string TipoAlerta { get; set; }
        public string DescripcionAlerta { get; set; }
        public string ValorAlerta { get; set; }
        public bool Seleccionada { get; set; }
    }
}
