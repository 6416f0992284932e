namespace BradeLio.Cliente.Models.Enumerators
{
    /// <summary>
    /// Ids of the plan modules, looked for in the upper-cased Settings.ModuloSistemas, so they are
    /// written in upper case.
    /// </summary>
    public static class ModulosSistemasPlanes
    {
        public const string GuidIdentificaciones = "0A1B0003-0000-4000-8000-000000000001";
        public const string GuidTarjetas = "0A1B0003-0000-4000-8000-000000000002";
        public const string GuidReporteCredito = "0A1B0003-0000-4000-8000-000000000003";
    }
}
