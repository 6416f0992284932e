/*
 * Tabs of the alerts screen, numbered from 1, so default(0) names no tab.
 */
namespace BradeLio.Cliente.Models.Enumerators
{
    public enum AlertasTabOpcion
    {
        Alertas = 1,
        Notificaciones
    }
}
