/*
 * Alert filter kinds: Proveedor is 0 and TipoAlerta follows as 1.
 */
namespace BradeLio.Cliente.Models.Enumerators
{
    public enum TipoFiltroAlerta
    {
        Proveedor = 0,
        TipoAlerta
    }
}
