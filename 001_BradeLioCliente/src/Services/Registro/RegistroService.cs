/*
 * Lists plans, checks an activation code and registers a client against the API. Every request
 * goes through the shared request service with an empty token string in place of Settings.Token,
 * and each result is returned exactly as the request service gives it. The three queries are GETs,
 * while registration POSTs the ClienteDTO as the request body.
 */
using BradeLio.Cliente.Contracts;
using BradeLio.Cliente.Helpers.Configuracion;
using BradeLio.Cliente.Helpers;
using BradeLio.Cliente.Models.Objetos;
using BradeLio.Cliente.Models.Services;
using System.Threading;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace BradeLio.Cliente.Services.Registro
{
    public class RegistroService : IRegistroService
    {
        private readonly IRequestService requestService;

        public RegistroService()
        {
            this.requestService = DependencyService.Get<IRequestService>(DependencyFetchTarget.GlobalInstance);
        }

        public async Task<ResultadoServicio<PlanDTO>> ObtenerPlanesAsync(CancellationToken ct)
        {
            var url = $"{Configuracion.Config.UrlApiBase}{Configuracion.Config.ObtenerPlanesActivos}";
            var data = await requestService.GetAsync<ResultadoServicio<PlanDTO>>(url, ct, "");
            return data;

        }

        public async Task<ResultadoServicio<PlanDTO>> ObtenerPlanesMovilAsync(CancellationToken ct)
        {
            // Settings.GuidTipoPlan is read at call time and fills the template's first
            // placeholder, so it has to be set before this method runs.
            var urlp = string.Format(Configuracion.Config.ObtenerPlanesMovil, Settings.GuidTipoPlan);
            var url = $"{Configuracion.Config.UrlApiBase}{urlp}";
            var data = await requestService.GetAsync<ResultadoServicio<PlanDTO>>(url, ct, "");
            return data;
        }

        public async Task<ResultadoServicio<PlanDTO>> ValidarClaveAsync(string codigoActivacion, CancellationToken ct)
        {
            // The activation code goes straight into the template's first placeholder; a null code
            // is formatted by string.Format as an empty string, leaving that part of the path
            // blank.
            var urlp = string.Format(Configuracion.Config.ValidarCodigoActivacion, codigoActivacion);
            var url = $"{Configuracion.Config.UrlApiBase}{urlp}";
            var data = await requestService.GetAsync<ResultadoServicio<PlanDTO>>(url, ct, "");
            return data;
        }

        public async Task<ResultadoServicio<ClienteDTO>> RegistrarClienteAsync(ClienteDTO cliente, CancellationToken ct)
        {
            var url = $"{Configuracion.Config.UrlApiBase}{Configuracion.Config.RegistroCliente}";
            // The ClienteDTO is posted as the body, and the reply is expected to wrap a ClienteDTO
            // as well.
            var data = await requestService.PostAsync<ClienteDTO, ResultadoServicio<ClienteDTO>>(url, cliente, ct, "");
            return data;
        }
    }
}
