/*
 * Bank catalog entry: identifier and display name for a card's bank.
 */
using System;

namespace BradeLio.Cliente.Models.Objetos
{
    public class BancosTarjetaDTO
    {
        public System.Guid GuidBancosTarjeta { get; set; }
        public string NombreBanco { get; set; }
    }
}
