/*
 * Carries a card to register for the client in GuidCliente, with its OpenPay card id and whether
 * it becomes the default.
 */
using System;

namespace BradeLio.Cliente.Models.Objetos
{
    public class AgregarTarjetaModel
    {
        public Guid GuidCliente { get; set; }
        public string Marca { get; set; }
        public string Tipo { get; set; }
        public string Digitos { get; set; }
        public string NombreCompleto { get; set; }
        public string TarjetaOpenPayId { get; set; }
        public bool EsPorDefecto { get; set; }
    }
}
