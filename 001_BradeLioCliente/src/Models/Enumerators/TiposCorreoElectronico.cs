/*
 * Email kinds; the values skip 2, so Adicional is 3.
 */
namespace BradeLio.Cliente.Models.Enumerators
{
    public enum TiposCorreoElectronico
    {
        Principal = 0,
        Alternativa = 1,
        Adicional = 3
    }
}
