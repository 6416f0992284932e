/*
 * Card validity states, using the same three values as EstatusIdentificacion.
 */
namespace BradeLio.Cliente.Models.Enumerators
{
    public enum EstatusTarjetas
    {
        Vigente = 0,
        Vencido = 1,
        ProximoAVencer = 2
    }
}
