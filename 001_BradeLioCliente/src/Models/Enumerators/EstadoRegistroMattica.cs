/*
 * Mattica registration states with fixed values 0 to 2; Pendiente is the default.
 */
namespace BradeLio.Cliente.Models.Enumerators
{
    public enum EstadoRegistroMattica
    {
        Pendiente = 0,
        Modificado = 1,
        Registrado = 2
    }
}
