/*
 * Payment request that ties a movement type and payment identifier to a plan, a client and a
 * payment method, all by Guid.
 */
using BradeLio.Cliente.Models.Enumerators;
using System;

namespace BradeLio.Cliente.Models.Objetos
{
    public class PagarDTO
    {
        public TipoMovimientoPagar TipoMovimiento { get; set; }
        public string IdentificadorPago { get; set; }
        public Guid GuidTipoPlan { get; set; }
        public Guid GuidCliente { get; set; }
        public Guid GuidFormaPago { get; set; }
    }
}
