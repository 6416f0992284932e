/*
 * Alert versus report kind, numbered from 1, so 0 matches neither.
 */
namespace BradeLio.Cliente.Models.Enumerators
{
    public enum TipoAlertaReporte
    {
        Alerta = 1,
        Reporte
    }
}
