namespace BradeLio.Cliente.Models.Objetos
{
    /// <summary>
    /// Outcome of the confirmation-code and temporary-access operations; Mensaje is shown to the
    /// user.
    /// </summary>
    public class RespuestaTextoConfirmacionModel
    {
        public bool ProcesoExitoso { get; set; }
        public string Mensaje { get; set; }
    }
}
