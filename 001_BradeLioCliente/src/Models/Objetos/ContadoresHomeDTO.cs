/*
 * Three home-screen totals for claims, alerts and notifications, as plain ints that default to
 * zero.
 */
namespace BradeLio.Cliente.Models.Objetos
{
    /// <summary>
    /// Contadores del Home Service -> ObtieneContadoresDelHome
    /// </summary>
    public class ContadoresHomeDTO
    {
        public int TotalSiniestros { get; set; }
        public int TotalAlertas { get; set; }
        public int TotalNotificaciones { get; set; }
    }
}
