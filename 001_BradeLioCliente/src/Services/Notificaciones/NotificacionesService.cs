using BradeLio.Cliente.Contracts;
using BradeLio.Cliente.Helpers.Configuracion;
using BradeLio.Cliente.Helpers;
using BradeLio.Cliente.Models.Objetos;
using BradeLio.Cliente.Models.Services;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace BradeLio.Cliente.Services.Notificaciones
{
    /// <summary>
    /// The list methods here never return null: a null response or a null Datos yields an empty
    /// list.
    /// </summary>
    public class NotificacionesService : INotificacionesService
    {
        private readonly IRequestService requestService;

        public NotificacionesService()
        {
            this.requestService = DependencyService.Get<IRequestService>(DependencyFetchTarget.GlobalInstance);
        }

        /// <summary>
        /// Método que consume el servicio de Notificaciones Generales
        /// </summary>
        /// <param name="ct">Token de cancelación de la solicitud</param>
        /// <returns>Lista de notificaciones generales</returns>
        public async Task<List<NotificacionGeneralDTO>> ObtenerNotificacionesClienteAsync(Guid guidCliente, CancellationToken ct)
        {
            // Starts empty so the caller gets an empty list when the request returns nothing
            // usable.
            var notificaciones = new List<NotificacionGeneralDTO>();
            var url = $"{Configuracion.Config.UrlApiBase}{string.Format(Configuracion.Config.ObtenerNotificaciones, guidCliente)}";

            var resultado = await requestService.GetAsync<ResultadoServicio<NotificacionGeneralDTO>>(url, ct, Settings.Token);
            // Both checks are needed because either the wrapper or its Datos list can be null.
            if (resultado != null && resultado.Datos != null)
            {
                // The returned list is the Datos instance from the response itself, not a copy.
                notificaciones = resultado.Datos;
            }

            return notificaciones;
        }

        /// <summary>
        /// Método que consume el servicio de Alertas del Cliente
        /// </summary>
        /// <param name="guidCliente">Guid correspondiente al cliente</param>
        /// <param name="ct">Token de cancelación de la solicitud</param>
        /// <returns>Lista de alertas de cliente</returns>
        public async Task<List<AlertaCreditoDTO>> ObtenerAlertasClienteAsync(Guid guidCliente, CancellationToken ct)
        {
            // Same empty-list fallback as notifications, keyed by the Guid passed in rather than
            // Settings.
            var alertas = new List<AlertaCreditoDTO>();
            var url = $"{Configuracion.Config.UrlApiBase}{string.Format(Configuracion.Config.ObtenerAlertas, guidCliente)}";

            var resultado = await requestService.GetAsync<ResultadoServicio<AlertaCreditoDTO>>(url, ct, Settings.Token);
            if (resultado != null && resultado.Datos != null)
            {
                alertas = resultado.Datos;
            }

            return alertas;
        }

        /// <summary>
        /// Método que consume el servicio de Tipos de Alerta
        /// </summary>
        /// <param name="ct">Token de cancelación de la solicitud</param>
        /// <returns>Lista de tipos de alerta</returns>
        public async Task<List<TipoAlertasCreditoDTO>> ObtenerTipoAlertasAsync(CancellationToken ct)
        {
            var tipoAlertas = new List<TipoAlertasCreditoDTO>();
            // string.Format with no arguments returns the template unchanged, apart from turning
            // doubled braces into single ones.
            var url = $"{Configuracion.Config.UrlApiBase}{string.Format(Configuracion.Config.ObtenerTipoAlertas)}";
            var resultado = await requestService.GetAsync<ResultadoServicio<TipoAlertasCreditoDTO>>(url, ct, Settings.Token);
            if (resultado != null && resultado.Datos != null)
            {
                tipoAlertas = resultado.Datos;
            }

            return tipoAlertas;
        }

        /// <summary>
        /// Método que elimina una notificación
        /// </summary>
        /// <param name="guidClienteNotificacion">Guid de la notificación del cliente</param>
        /// <param name="ct">Token de cancelación de la solicitud</param>
        /// <returns>Respuesta del servicio</returns>
        public async Task<ResultadoServicio<RespuestaSimpleServicio>> EliminarNotificacionAsync(Guid guidClienteNotificacion, CancellationToken ct)
        {
            // The deletion goes out as a GET with the notification Guid in the URL; the body of
            // the result is returned to the caller as is.
            var url = $"{Configuracion.Config.UrlApiBase}{string.Format(Configuracion.Config.EliminarNotificacion, guidClienteNotificacion)}";
            var data = await requestService.GetAsync<ResultadoServicio<RespuestaSimpleServicio>>(url, ct, Settings.Token);
            return data;
        }

        /// <summary>
        /// The response is read directly as RespuestaSimpleServicio, not wrapped in
        /// ResultadoServicio like the other calls.
        /// </summary>
        public async Task<RespuestaSimpleServicio> ActualizarAlertaLeidaAsync(Guid guidAlerta, CancellationToken ct)
        {
            var url = $"{Configuracion.Config.UrlApiBase}{Configuracion.Config.ActualizarAlerta}";

            var request = new
            {
                guidAlerta
            };

            // The extra arguments null and false differ from the defaults used by the other calls;
            // the login calls pass true in the same position.
            var response = await requestService.PostAsync<object, RespuestaSimpleServicio>(url, request, ct, Settings.Token, null, false);

            return response;
        }

        /// <summary>
        /// The alert Guid goes into the template; the result holds AlertaMasivaDTO items.
        /// </summary>
        public async Task<ResultadoServicio<AlertaMasivaDTO>> ObtenerDetalleCiberAlertaAsync(Guid guidAlerta, CancellationToken ct)
        {
            var url = $"{Configuracion.Config.UrlApiBase}{string.Format(Configuracion.Config.ObtieneDetalleCiberAlerta,guidAlerta)}";
            var response = await requestService.GetAsync<ResultadoServicio<AlertaMasivaDTO>>(url, ct, Settings.Token);
            return response;
        }
    }
}
