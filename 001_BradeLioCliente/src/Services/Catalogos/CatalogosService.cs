/*
 * Fetches catalogue data for the client app: states of the republic, card banks, and a location
 * looked up by postal code. Each method joins the configured API base address with an endpoint
 * from Configuracion.Config. It then sends a GET through the shared IRequestService with the
 * caller's cancellation token and Settings.Token. The ResultadoServicio wrapper is handed back as
 * received, without checking it.
 */
using System.Threading;
using System.Threading.Tasks;
using BradeLio.Cliente.Contracts;
using BradeLio.Cliente.Helpers.Configuracion;
using BradeLio.Cliente.Models.Objetos;
using BradeLio.Cliente.Models.Services;
using Xamarin.Forms;
using BradeLio.Cliente.Helpers;
using System;

namespace BradeLio.Cliente.Services.Catalogos
{
    public class CatalogosService : ICatalogosService
    {
        /// <summary>
        /// Resolved once in the constructor from Xamarin.Forms DependencyService and never
        /// reassigned. An IRequestService implementation has to be registered before this service
        /// is built, because every method calls through this field.
        /// </summary>
        private readonly IRequestService requestService;
        public CatalogosService()
        {
            requestService = DependencyService.Get<IRequestService>() as IRequestService;
        }

        /// <summary>
        /// Método que obtiene los estados de la republica
        /// </summary>
        /// <param name="ct"></param>
        /// <returns></returns>
        public async Task<ResultadoServicio<CatalogoEstadoRepublicaDTO>> ObtenerEstadosMexicoAsync(CancellationToken ct)
        {
            var url = Configuracion.Config.UrlApiBase + Configuracion.Config.ObtenerEstadosMexico;
            var estados = await requestService.GetAsync<ResultadoServicio<CatalogoEstadoRepublicaDTO>>(url, ct, Settings.Token);
            return estados;
        }

        /// <summary>
        /// Metodo que obtiene los bancos de las tarjetas
        /// </summary>
        /// <param name="ct"></param>
        /// <returns></returns>
        public async Task<ResultadoServicio<BancosTarjetaDTO>> ObtenerBancosAsync(CancellationToken ct)
        {
            var url = Configuracion.Config.UrlApiBase + Configuracion.Config.ObtenerBancos;
            var bancos = await requestService.GetAsync<ResultadoServicio<BancosTarjetaDTO>>(url, ct, Settings.Token);
            return bancos;
        }

        /// <summary>
        /// Metodo para obtener ubicacion por codigo postal
        /// </summary>
        /// <param name="ct"></param>
        /// <param name="cp"></param>
        /// <returns></returns>
        public async Task<ResultadoServicio<UbicacionDTO>> ObtenerUbicacionPorCpAsync(CancellationToken ct, string cp)
        {
            // ObtieneUbicacionPorCp is a format template, and cp fills its first placeholder
            // exactly as given. A code such as 01000 therefore becomes part of the endpoint string
            // before the base address is put in front of it.
            var endpoint = string.Format(Configuracion.Config.ObtieneUbicacionPorCp, cp);
            var url = Configuracion.Config.UrlApiBase + endpoint;

            var ubicacion = await requestService.GetAsync<ResultadoServicio<UbicacionDTO>>(url, ct, Settings.Token);
            return ubicacion;
        }
    }
}
