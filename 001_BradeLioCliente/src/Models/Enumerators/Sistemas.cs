/*
 * Systems with fixed values 0 and 1; Administrador is the default.
 */
namespace BradeLio.Cliente.Models.Enumerators
{
    public enum Sistemas
    {
        Administrador = 0,
        Movil = 1
    }
}
