namespace BradeLio.Cliente.Models.Enumerators
{
    /// <summary>
    /// Names of the TipoContenidoCartera kinds, upper case as they are shown ("RECUPERÉ MI {0}").
    /// </summary>
    public static class NombreTipoContenidoCartera
    {
        public const string Identificacion = "IDENTIFICACIÓN";
        public const string Tarjeta = "TARJETA";
    }
}
