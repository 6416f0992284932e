/*
 * Kinds of wallet content, implicitly 0 and 1, with Identificacion first.
 */
namespace BradeLio.Cliente.Models.Enumerators
{
    public enum TipoContenidoCartera
    {
        Identificacion,
        Tarjeta
    }
}
