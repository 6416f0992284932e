/*
 * Pairs a client id with the terms version that client accepts.
 */
using System;

namespace BradeLio.Cliente.Models.Objetos
{
    public class AceptaTermnosModelo
    {
        public Guid GuidCliente { get; set; }
        public Guid GuidTerminos { get; set; }
    }
}
