/*
 * Manages the identifications held in a client's cartera on the remote API. It adds, lists, edits,
 * deletes and reports identifications, and it also reports, recovers and creates a cartera. Apart
 * from the listing GET, every method POSTs its DTO to an endpoint from Configuracion.Config joined
 * to the base address. All requests go through the IRequestService resolved from DependencyService
 * and carry Settings.Token along with the caller's cancellation token. Each method returns the
 * ResultadoServicio wrapper as received.
 */
using System.Threading;
using System.Threading.Tasks;
using BradeLio.Cliente.Contracts;
using BradeLio.Cliente.Models.Objetos;
using BradeLio.Cliente.Models.Services;
using Xamarin.Forms;
using BradeLio.Cliente.Helpers.Configuracion;
using BradeLio.Cliente.Helpers;
using System;

namespace BradeLio.Cliente.Services.Identificaciones
{
    public class IdentificacionesService : IIdentificacionesService
    {
        /// <summary>
        /// Resolved once in the constructor and shared by every method; it is never reassigned.
        /// </summary>
        private readonly IRequestService requestService;
        public IdentificacionesService()
        {
            requestService = DependencyService.Get<IRequestService>() as IRequestService;
        }

        /// <summary>
        /// Método que agregar una identificacion en la cartera del cliente
        /// </summary>
        /// <returns></returns>
        public async Task<ResultadoServicio<ContenidoCarteraDTO>> AgregarIdentificacionAsync(ContenidoCarteraDTO clienteIdentificacion, CancellationToken ct)
        {           
            var url = Configuracion.Config.UrlApiBase + Configuracion.Config.AgregarIdentificacion;

            // The same ContenidoCarteraDTO type is both the posted body and the Dato expected in
            // the response.
            var contadores = await requestService.PostAsync <ContenidoCarteraDTO, ResultadoServicio<ContenidoCarteraDTO>>(
                url,
                clienteIdentificacion,
                ct, Settings.Token);

            return contadores;
        }

        /// <summary>
        /// Obtener las identificaciones
        /// </summary>
        public async Task<ResultadoServicio<CarteraIdentificacionDTO<ContenidoCarteraDTO>>> ObtenerIdentificacionesAsync(Guid guidCliente, CancellationToken ct, bool? estaEnCartera)
        {
            // The template takes two placeholders: the client Guid, then estaEnCartera.
            // string.Format renders a bool? as True or False, and a null as an empty string. So
            // true inserts True, false inserts False, and null leaves the second placeholder blank
            // in the endpoint.
            var endpoint = string.Format(Configuracion.Config.ObtieneIdentificaciones, guidCliente, estaEnCartera);
            var url = Configuracion.Config.UrlApiBase + endpoint;

            var correos = await requestService.GetAsync<ResultadoServicio<CarteraIdentificacionDTO<ContenidoCarteraDTO>>>(url, ct, Settings.Token);
            return correos;
        }

        /// <summary>
        /// Metodo para editar una identificacion
        /// </summary>
        /// <param name="clienteIdentificacion"></param>
        /// <param name="ct"></param>
        /// <returns></returns>
        public async Task<ResultadoServicio<ContenidoCarteraDTO>> EditarIdentificacionAsync(ContenidoCarteraDTO clienteIdentificacion, CancellationToken ct)
        {
            // Editing posts to ActualizaIdentificacionCliente and returns the updated
            // ContenidoCarteraDTO wrapper as received.
            var url = Configuracion.Config.UrlApiBase + Configuracion.Config.ActualizaIdentificacionCliente;

            var cuentaCorreo = await requestService.PostAsync<ContenidoCarteraDTO, ResultadoServicio<ContenidoCarteraDTO>>(
                url,
                clienteIdentificacion, ct, Settings.Token);
            return cuentaCorreo;
        }

        /// <summary>
        /// Reportar identificaciones
        /// </summary>
        /// <param name="reporte"></param>
        /// <param name="ct"></param>
        /// <returns></returns>
        public async Task<ResultadoServicio<RespuestaSimpleServicio>> ReporteIdentificacionAsync(ReporteContenidoCarteraDTO reporte, CancellationToken ct)
        {
            // Reports a single identification with a ReporteContenidoCarteraDTO. This differs from
            // the whole-cartera methods further down, which post a ReporteCarteraDTO.
            var url = Configuracion.Config.UrlApiBase + Configuracion.Config.ReportarIdentificacion;

            var resultado = await requestService.PostAsync<ReporteContenidoCarteraDTO, ResultadoServicio<RespuestaSimpleServicio>>(
                url,
                reporte, ct, Settings.Token);
            return resultado;
        }

        /// <summary>
        /// Metodo para eliminar identificacion
        /// </summary>
        /// <param name="clienteIdentificacion"></param>
        /// <param name="ct"></param>
        /// <returns></returns>
        public async Task<ResultadoServicio<RespuestaSimpleServicio>> ElimnarIdentificacionAsync(ContenidoCarteraDTO clienteIdentificacion, CancellationToken ct)
        {
            var url = Configuracion.Config.UrlApiBase + Configuracion.Config.EliminarIdentificacion;

            // Deletion posts the full ContenidoCarteraDTO rather than an identifier in the URL,
            // and the reply only carries a RespuestaSimpleServicio.
            var eliminar = await requestService.PostAsync<ContenidoCarteraDTO, ResultadoServicio<RespuestaSimpleServicio>>(
                url,
                clienteIdentificacion, ct, Settings.Token);
            return eliminar;
        }

        /// <summary>
        /// Metodo para enviar un reporte de cartera
        /// </summary>
        /// <param name="reporte"></param>
        /// <param name="ct"></param>
        /// <returns></returns>
        public async Task<ResultadoServicio<RespuestaSimpleServicio>> ReporteCarteraAsync(ReporteCarteraDTO reporte, CancellationToken ct)
        {
            // ReporteCarteraAsync, RecuperarCarteraAsync and NuevaCarteraAsync all post a
            // ReporteCarteraDTO and expect a RespuestaSimpleServicio back. They differ only in the
            // endpoint setting they append: ReportarCartera, RecuperaCartera or NuevaCartera.
            var url = Configuracion.Config.UrlApiBase + Configuracion.Config.ReportarCartera;

            var resultado = await requestService.PostAsync<ReporteCarteraDTO, ResultadoServicio<RespuestaSimpleServicio>>(
                url,
                reporte, ct, Settings.Token);
            return resultado;
        }

        /// <summary>
        /// Metodo para recuperar contenido  de la cartera
        /// </summary>
        /// <param name="reporte"></param>
        /// <param name="ct"></param>
        /// <returns></returns>
        public async Task<ResultadoServicio<RespuestaSimpleServicio>> RecuperarCarteraAsync(ReporteCarteraDTO reporte, CancellationToken ct)
        {
            var url = Configuracion.Config.UrlApiBase + Configuracion.Config.RecuperaCartera;

            var resultado = await requestService.PostAsync<ReporteCarteraDTO, ResultadoServicio<RespuestaSimpleServicio>>(
                url,
                reporte, ct, Settings.Token);
            return resultado;
        }

        /// <summary>
        /// Metodo para crear una nueva cartera
        /// </summary>
        /// <param name="modelo"></param>
        /// <param name="cancellationToken"></param>
        /// <returns></returns>
        public async Task<ResultadoServicio<RespuestaSimpleServicio>> NuevaCarteraAsync(ReporteCarteraDTO modelo, CancellationToken cancellationToken)
        {
            // Helpers.Configuracion.Configuracion.Config names, by its full namespace path, the
            // same Config class the other methods reach through the using directive.
            var url = Configuracion.Config.UrlApiBase + Helpers.Configuracion.Configuracion.Config.NuevaCartera;

            var resultado = await requestService.PostAsync<ReporteCarteraDTO, ResultadoServicio<RespuestaSimpleServicio>>(
                url,
                modelo, cancellationToken, Settings.Token);
            return resultado;
        }
    }
}
