/*
 * Plan cancellation request: client id, stated reason and free-text detail.
 */
using System;

namespace BradeLio.Cliente.Models.Objetos
{
    public class CancelacionDTO
    {
        public Guid GuidCliente { get; set; }
        public String Motivo { get; set; }
        public String Detalle { get; set; }
    }
}
