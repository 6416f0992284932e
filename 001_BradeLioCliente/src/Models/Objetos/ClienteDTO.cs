using BradeLio.Cliente.Helpers;
using System;

namespace BradeLio.Cliente.Models.Objetos
{
    /// <summary>
    /// Sign-up request: the personal data typed on the personal-data step, and the card token
    /// fields that RegistroHelper fills. The plan and the activation code are read from Settings,
    /// where the plan step stored them. The answer brings back GuidUsuario.
    /// </summary>
    public class ClienteDTO
    {
        public Guid GuidUsuario { get; set; }
        public string PrimerNombre { get; set; }
        public string SegundoNombre { get; set; }
        public string ApPaterno { get; set; }
        public string ApMaterno { get; set; }
        public string CorreoElectronico { get; set; }
        public string TelefonoCelular { get; set; }
        public Guid GuidTipoPlan { get { return Settings.GuidTipoPlan; } }
        public string CodigoActivacion { get { return Settings.EsPorCodigo ? Settings.CodigoActivacion : null; } }
        public string TokenFormaPagoId { get; set; }
        public string Marca { get; set; }
        public string Digitos { get; set; }
        public string NombreCompletoTarjeta { get; set; }
    }
}
