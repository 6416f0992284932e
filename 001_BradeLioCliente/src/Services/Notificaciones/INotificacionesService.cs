/*
 * Declares the notifications and alerts contract: listing a customer's notifications and credit
 * alerts, listing alert types, deleting a notification, marking an alert read, and fetching the
 * detail of a cyber alert. The list calls return plain List values rather than ResultadoServicio.
 */
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using BradeLio.Cliente.Contracts;
using BradeLio.Cliente.Helpers.Configuracion;
using BradeLio.Cliente.Models.Objetos;
using BradeLio.Cliente.Models.Services;

namespace BradeLio.Cliente.Services.Notificaciones
{
    public interface INotificacionesService
    {
        Task<List<NotificacionGeneralDTO>> ObtenerNotificacionesClienteAsync(Guid guidCliente, CancellationToken ct);

        Task<List<AlertaCreditoDTO>> ObtenerAlertasClienteAsync(Guid guidCliente, CancellationToken ct);

        Task<List<TipoAlertasCreditoDTO>> ObtenerTipoAlertasAsync(CancellationToken ct);

        Task<ResultadoServicio<RespuestaSimpleServicio>> EliminarNotificacionAsync(Guid guidClienteNotificacion, CancellationToken ct);

        /// <summary>
        /// Returns a bare RespuestaSimpleServicio, unlike the delete call beside it.
        /// </summary>
        Task<RespuestaSimpleServicio> ActualizarAlertaLeidaAsync(Guid guidAlerta, CancellationToken ct);

        Task<ResultadoServicio<AlertaMasivaDTO>> ObtenerDetalleCiberAlertaAsync(Guid guidAlerta, CancellationToken ct);
    }
}
