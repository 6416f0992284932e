/*
 * Wraps the credit-report and coincidence endpoints. Each method joins a configured base and path,
 * calls the shared request service with Settings.Token and returns its ResultadoServicio
 * unchanged. Reports are fetched by GET, keyed by the client guid in Settings or by a guid
 * argument. Marking a coincidence read and deleting one POST a one-property anonymous object,
 * while the NIP request posts its DTO to a separate report base.
 */
using BradeLio.Cliente.Contracts;
using BradeLio.Cliente.Helpers.Configuracion;
using BradeLio.Cliente.Helpers;
using BradeLio.Cliente.Models.Objetos;
using BradeLio.Cliente.Models.Security;
using BradeLio.Cliente.Models.Services;
using System;
using System.Threading;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace BradeLio.Cliente.Services.ReporteCredito
{
    public class ReporteCreditoService : IReporteCreditoService
    {
        private readonly IRequestService requestService;

        public ReporteCreditoService()
        {
            this.requestService = DependencyService.Get<IRequestService>(DependencyFetchTarget.GlobalInstance);
        }

        public async Task<ResultadoServicio<ReporteCreditoDTO>> ObtenerReporteAsync(CancellationToken ct)
        {
            // Settings.GuidCliente is read when called and fills the ObtenerReporte template's
            // first placeholder, so the client guid has to be stored first.
            var url = Configuracion.Config.UrlApiBase + string.Format(Configuracion.Config.ObtenerReporte, Settings.GuidCliente);
            var data = await requestService.GetAsync<ResultadoServicio<ReporteCreditoDTO>>(url, ct, Settings.Token);
            return data;
            
        }

        public async Task<ResultadoServicio<ReporteCreditoDTO>> ObtenerListaReportesAsync(CancellationToken ct)
        {
            // Uses the same Settings.GuidCliente with the ListaConsultaReporteCredito template and
            // returns the same result type as ObtenerReporteAsync.
            var url = Configuracion.Config.UrlApiBase + string.Format(Configuracion.Config.ListaConsultaReporteCredito, Settings.GuidCliente);
            var data = await requestService.GetAsync<ResultadoServicio<ReporteCreditoDTO>>(url, ct, Settings.Token);
            return data;
        }

        public async Task<ResultadoServicio<PersonaRespuestaDTO>> ObtenerDetalleReporteCreditoAsync(Guid guidConsultaReporteCredito, CancellationToken ct)
        {
            var url = Configuracion.Config.UrlApiBase + string.Format(Configuracion.Config.ObtenerDetalleReporte, guidConsultaReporteCredito);
            return await requestService.GetAsync<ResultadoServicio<PersonaRespuestaDTO>>(url, ct, Settings.Token);
        }

        public async Task<ResultadoServicio<ExposicionResumenCoincidenciaDTO>> ObtenerListaCoincidenciasAsync(Guid guidCliente, CancellationToken ct)
        {
            // No base address is prefixed here: the formatted ObtenerEventos template alone is the
            // request address, so that template has to hold a full URL.
            var url = string.Format(Configuracion.Config.ObtenerEventos, guidCliente);
            return await requestService.GetAsync<ResultadoServicio<ExposicionResumenCoincidenciaDTO>>(url, ct, Settings.Token);
        }

        public  async Task<ResultadoServicio<RespuestaSimpleServicio>> AsignarLeidaCoincidecniaAsync(Guid guidExposicionResumenCoincidencia, CancellationToken ct)
        {
            // The body is an anonymous object with a single property, named
            // guidExposicionResumenCoincidencia after the parameter.
            var request = new
            {
                guidExposicionResumenCoincidencia
            };

            var url = Configuracion.Config.UrlApiBase + Configuracion.Config.AsignarLeidoCoincidenciaEvento;
            return await requestService.PostAsync<object, ResultadoServicio<RespuestaSimpleServicio>>(url, request, ct, Settings.Token);
        }

        public async Task<ResultadoServicio<RespuestaSimpleServicio>> ElimarCoincidenciaAsync(Guid guidExposicionResumenCoincidencia, CancellationToken ct)
        {
            var request = new
            {
                guidExposicionResumenCoincidencia
            };

            // Sends the same single-property body as AsignarLeidaCoincidecniaAsync; only the
            // configured path differs.
            var url = Configuracion.Config.UrlApiBase + Configuracion.Config.EliminarCoincidenciaEvento;
            return await requestService.PostAsync<object, ResultadoServicio<RespuestaSimpleServicio>>(url, request, ct, Settings.Token);
        }

        public async Task<ResultadoServicio<RespuestaSimpleServicio>> SolicitaReporteCreditoConNipAsync(VerificaNipDTO nip, CancellationToken ct)
        {
            // UrlReporte replaces UrlApiBase as the base here, and the VerificaNipDTO is passed as
            // the request body.
            var url = Configuracion.Config.UrlReporte + Configuracion.Config.SolicitaReporteCreditoConNip;
            return await requestService.PostAsync<object, ResultadoServicio<RespuestaSimpleServicio>>(url, nip, ct, Settings.Token);
        }
    }
}
