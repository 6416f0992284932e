using BradeLio.Cliente.Contracts;
using BradeLio.Cliente.Helpers;
using BradeLio.Cliente.Helpers.Configuracion;
using BradeLio.Cliente.Models.Objetos;
using BradeLio.Cliente.Models.Services;
using System;
using System.Threading;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace BradeLio.Cliente.Services.Siniestros
{
    /// <summary>
    /// Claim endpoints: create a claim, list a customer's claims, read one claim's detail and add a
    /// comment to it.
    /// </summary>
    public class SiniestrosService : ISiniestrosService
    {
        private readonly IRequestService requestService;

        public SiniestrosService()
        {
            requestService = DependencyService.Get<IRequestService>();
        }

        /// <summary>
        /// Este metodo envia por medio del WS, los datos necesarios para crear el siniestro
        /// </summary>
        public async Task<ResultadoServicio<RespuestaSimpleServicio>> CrearSiniestroAsync(ReporteSiniestroDTO siniestro, CancellationToken ct)
        {
            var modelo = Configuracion.Config.UrlApiBase + Configuracion.Config.CrearSiniestro;
            return await requestService.PostAsync<ReporteSiniestroDTO, ResultadoServicio<RespuestaSimpleServicio>>(modelo, siniestro, ct, Settings.Token);
        }

        /// <summary>
        /// Este metodo consulta la lista de todos los siniestros que tiene el cliente con el GUID enviado
        /// </summary>
        public async Task<ResultadoServicio<SiniestroDTO>> ObtenerListaSiniestrosAsync(Guid guidCliente, CancellationToken ct)
        {
            // The template's {0} receives the customer GUID in its default format, e.g. 8-4-4-4-12
            // hex digits with hyphens.
            var modelo = Configuracion.Config.UrlApiBase + string.Format(Configuracion.Config.ObtenerListaSiniestros, guidCliente);
            // The result is typed as a single SiniestroDTO; the list of claims has to come inside
            // that object.
            return await requestService.GetAsync<ResultadoServicio<SiniestroDTO>>(modelo, ct, Settings.Token);
        }

        /// <summary>
        /// Este metodo devuelve todos los detalles del siniestro con el GUID enviado
        /// </summary>
        public async Task<ResultadoServicio<DetalleSiniestroDTO>> ObtenerDetalleSiniestroAsync(Guid guidReporteSiniestro, CancellationToken ct)
        {
            // Keyed by the report's GUID, not the customer's.
            var modelo = Configuracion.Config.UrlApiBase + string.Format(Configuracion.Config.ObtenerDetalleSiniestro, guidReporteSiniestro);
            return await requestService.GetAsync<ResultadoServicio<DetalleSiniestroDTO>>(modelo, ct, Settings.Token);
        }

        /// <summary>
        /// Este metodo envia por medio del WS, los datos necesarios agregar el comentario al siniestro
        /// </summary>
        public async Task<ResultadoServicio<RespuestaSimpleServicio>> AgregarComentarioSiniestroAsync(SiniestroComentarioDTO model, CancellationToken ct)
        {
            // The claim the comment belongs to has to be identified inside the posted model, since
            // the URL does not carry it.
            var modelo = Configuracion.Config.UrlApiBase + Configuracion.Config.AgregarComentario;
            return await requestService.PostAsync<SiniestroComentarioDTO, ResultadoServicio<RespuestaSimpleServicio>>(modelo, model, ct, Settings.Token);
        }
    }
}
