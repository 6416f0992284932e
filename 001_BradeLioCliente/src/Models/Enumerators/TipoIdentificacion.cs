using System;

namespace BradeLio.Cliente.Models.Enumerators
{
    /// <summary>
    /// Ids of the identification types, as the service knows them (GuidTipoIdentificacion).
    /// Fields, not constants, so XAML reaches them through x:Static.
    /// </summary>
    public static class TipoIdentificacion
    {
        public static readonly Guid GuidINE = new Guid("0a1b0001-0000-4000-8000-000000000001");
        public static readonly Guid GuidPasaporte = new Guid("0a1b0001-0000-4000-8000-000000000002");
        public static readonly Guid GuidLicencia = new Guid("0a1b0001-0000-4000-8000-000000000003");
        public static readonly Guid GuidCedula = new Guid("0a1b0001-0000-4000-8000-000000000004");
        public static readonly Guid GuidCartillaMilitar = new Guid("0a1b0001-0000-4000-8000-000000000005");
        public static readonly Guid GuidFormaMigratoria = new Guid("0a1b0001-0000-4000-8000-000000000006");
        public static readonly Guid GuidOtro = new Guid("0a1b0001-0000-4000-8000-000000000007");
    }
}
