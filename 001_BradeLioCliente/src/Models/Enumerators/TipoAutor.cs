/*
 * Author kinds with fixed values; TU, which is 0, is the default.
 */
namespace BradeLio.Cliente.Models.Enumerators
{
    public enum TipoAutor
    {
        TU = 0,
        DATALERT = 1
    }
}
