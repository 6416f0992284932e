using System;

namespace BradeLio.Cliente.Models.Enumerators
{
    /// <summary>
    /// Ids of the alert types the app treats apart (GuidTipoAlertasCredito): the two cyber alarms
    /// open the monitoring detail, CiberAlarmaAlertas shows its own detail.
    /// </summary>
    public static class TipoAlertas
    {
        public static readonly Guid CiberAlarmaCorreo = new Guid("0a1b0002-0000-4000-8000-000000000001");
        public static readonly Guid CiberAlarmaTarjeta = new Guid("0a1b0002-0000-4000-8000-000000000002");
        public static readonly Guid CiberAlarmaAlertas = new Guid("0a1b0002-0000-4000-8000-000000000003");
    }
}
