/*
 * Pairs a client with the payment method to mark as default.
 */
using System;

namespace BradeLio.Cliente.Models.Objetos
{
    public class AsignarFormaPagoPorDefectoDTO
    {
        public Guid GuidCliente { get; set; }
        public Guid GuidFormaPago { get; set; }
    }
}
