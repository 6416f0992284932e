/*
 * Payment kinds: Tarjeta is 0 and the default, and Codigo is 1.
 */
namespace BradeLio.Cliente.Models.Enumerators
{
    public enum TipoMovimientoPagar
    {
        Tarjeta = 0,
        Codigo = 1
    }
}
