/*
 * Validity states for an identification with fixed values; Vigente, 0, is the default.
 */
namespace BradeLio.Cliente.Models.Enumerators
{
    public enum EstatusIdentificacion
    {
        Vigente = 0,
        Vencido = 1,
        ProximoAVencer = 2
    }
}
