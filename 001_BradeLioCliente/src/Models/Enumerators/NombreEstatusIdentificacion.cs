namespace BradeLio.Cliente.Models.Enumerators
{
    /// <summary>
    /// Labels shown for each EstatusIdentificacion value, for identifications and cards alike.
    /// </summary>
    public static class NombreEstatusIdentificacion
    {
        public const string Vigente = "Vigente";
        public const string Vencido = "Vencida";
        public const string ProximoAVencer = "Próxima a vencer";
    }
}
