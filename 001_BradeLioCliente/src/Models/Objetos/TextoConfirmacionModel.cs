using System;

namespace BradeLio.Cliente.Models.Objetos
{
    /// <summary>
    /// The code received by SMS with the user's new password, already ciphered by the caller.
    /// </summary>
    public class TextoConfirmacionModel
    {
        public Guid GuidUsuario { get; set; }
        public string TextoConfirmacion { get; set; }
        public string Contrasenia { get; set; }
    }
}
