namespace BradeLio.Cliente.Models.Objetos
{
    /// <summary>
    /// Plain outcome of an operation: success flag and the message to show.
    /// </summary>
    public class RespuestaSimpleServicio
    {
        public bool ProcesoExitoso { get; set; }
        public string Mensaje { get; set; }
    }
}
