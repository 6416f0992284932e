namespace BradeLio.Cliente.Models.Objetos
{
    /// <summary>
    /// One place for a postal code: AdminCode1 is the state code (matched as "MX-" + code),
    /// AdminName2 the municipality, AdminName3 the city and PlaceName the neighbourhood.
    /// </summary>
    public class UbicacionDTO
    {
        public string PlaceName { get; set; }
        public string AdminName2 { get; set; }
        public string AdminName3 { get; set; }
        public string AdminCode1 { get; set; }
    }
}
