/*
 * Service states with fixed values; an unset value reads as Suspendido, which is 0.
 */
namespace BradeLio.Cliente.Models.Enumerators
{
    public enum ServicioEstados
    {
        Suspendido = 0,
        Vigente = 1,
        Cancelado = 2,
        Terminado = 3
    }
}
