/*
 * Card kinds with fixed values; Credito, which is 0, is the default.
 */
namespace BradeLio.Cliente.Models.Enumerators
{
    public enum TipoTarjeta
    {
        Credito = 0,
        Debito = 1
    }

}
