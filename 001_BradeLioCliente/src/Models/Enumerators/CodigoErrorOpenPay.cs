/*
 * Openpay error codes; CvvDemasiadoLargo is the only member and equals the default 0.
 */
namespace BradeLio.Cliente.Models.Enumerators
{
    public enum CodigoErrorOpenPay
    {
        CvvDemasiadoLargo = 0
    }
}
