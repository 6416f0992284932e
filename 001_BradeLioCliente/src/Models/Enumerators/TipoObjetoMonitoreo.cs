/*
 * Monitored object kinds: Tarjeta is 0 and Correo is implicitly 1.
 */
namespace BradeLio.Cliente.Models.Enumerators
{
    public enum TipoObjetoMonitoreo
    {
        Tarjeta = 0,
        Correo
    }
}
