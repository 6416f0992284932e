/*
 * Card brands with fixed values; VISA is 0, and NumeroTarjetaBehavior shows the generic logo for
 * OTRO.
 */
namespace BradeLio.Cliente.Models.Enumerators
{
    public enum TipoBrand
    {
        VISA = 0,
        MASTERCARD = 1,
        AMEX = 2,
        OTRO = 3
    }
}
