/*
 * Incident kinds; Normal is 0 even though it is listed last, so it is the default.
 */
namespace BradeLio.Cliente.Models.Enumerators
{
    public enum TipoIncidente
    {
        Robo = 1,
        Extravio = 2,
        Normal = 0
    }
}
