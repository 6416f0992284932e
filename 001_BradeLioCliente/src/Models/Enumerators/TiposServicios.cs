namespace BradeLio.Cliente.Models.Enumerators
{
    /// <summary>
    /// Ids of the included services, compared with Guid.ToString(), so they are written in lower
    /// case.
    /// </summary>
    public static class TiposServicios
    {
        public const string GuidActividadCrediticia = "0a1b0004-0000-4000-8000-000000000001";
        public const string GuidIdentificaciones = "0a1b0004-0000-4000-8000-000000000002";
        public const string GuidTarjetas = "0a1b0004-0000-4000-8000-000000000003";
    }
}
