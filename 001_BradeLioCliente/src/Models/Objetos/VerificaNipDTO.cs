/*
 * Confirmation text to verify a NIP for the client stored in Settings, read at each access.
 */
using BradeLio.Cliente.Helpers;
using System;

namespace BradeLio.Cliente.Models.Objetos
{
    public class VerificaNipDTO
    {
        public Guid GuidCliente { get { return Settings.GuidCliente; } }
        public string TextoConfirma { get; set; }

    }
}
