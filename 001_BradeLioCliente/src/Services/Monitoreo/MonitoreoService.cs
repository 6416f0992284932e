/*
 * Fetches the compromised-information results for the current client by formatting
 * Settings.GuidCliente into the configured path, appending it to UrlApiBase and sending an
 * authenticated GET through the shared request service, whose result is returned unchanged.
 */
using BradeLio.Cliente.Contracts;
using BradeLio.Cliente.Helpers.Configuracion;
using BradeLio.Cliente.Helpers;
using BradeLio.Cliente.Models.Objetos;
using BradeLio.Cliente.Models.Services;
using System;
using System.Threading;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace BradeLio.Cliente.Services.Monitoreo
{
    public class MonitoreoService:IMonitoreoService
    {
        private readonly IRequestService requestService;

        public MonitoreoService()
        {
            this.requestService = DependencyService.Get<IRequestService>(DependencyFetchTarget.GlobalInstance);
        }

        public async Task<ResultadoServicio<CorreoVerificadoDTO>> ObtenerInformacionComprometidaAsync(CancellationToken ct)
        {
            // Settings.GuidCliente is read when the call runs, so the request uses whichever
            // client guid is stored at that moment.
            var url = $"{Configuracion.Config.UrlApiBase}{string.Format(Configuracion.Config.ObtieneResultadosComprometidosCliente, Settings.GuidCliente)}";
            var response = await requestService.GetAsync<ResultadoServicio<CorreoVerificadoDTO>>(url, ct, Settings.Token);
            return response;
        }
    }
}
