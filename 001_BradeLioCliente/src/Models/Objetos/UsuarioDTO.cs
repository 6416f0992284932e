namespace BradeLio.Cliente.Models.Objetos
{
    /// <summary>
    /// The user record returned by ObtenerUsuario; the app reads none of its fields.
    /// </summary>
    public class UsuarioDTO
    {
    }
}
