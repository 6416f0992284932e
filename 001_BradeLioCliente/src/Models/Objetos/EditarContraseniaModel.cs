using System;

namespace BradeLio.Cliente.Models.Objetos
{
    /// <summary>
    /// Password change; the three passwords arrive ciphered by the caller.
    /// </summary>
    public class EditarContraseniaModel
    {
        public Guid GuidUsuario { get; set; }
        public string Contrasenia { get; set; }
        public string NuevaContrasenia { get; set; }
        public string ConfirmarNuevaContrasenia { get; set; }
    }
}
