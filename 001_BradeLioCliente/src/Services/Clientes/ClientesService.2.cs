/*
 * Reads and updates one client's account data on the remote API: profile, contracted service,
 * included services, home counters, plan cancellation, payment and operation-key changes. Each
 * method builds a URL from Configuracion.Config's base address and an endpoint. It then calls the
 * shared IRequestService with GET for reads or POST with a body for changes, passing
 * Settings.Token every time. Some endpoints take the client Guid as an argument, while others read
 * Settings.GuidCliente, so that stored value must be set before those calls. Only
 * ObtenerInformacionClienteAsync unwraps its response; the rest return the ResultadoServicio
 * wrapper as received.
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

namespace BradeLio.Cliente.Services.Clientes
{
    public partial class ClientesService : IClientesService
    {
        /// <summary>
        /// Assigned only in the constructor from DependencyService; every request in this class
        /// goes through it.
        /// </summary>
        private readonly IRequestService requestService;
        public ClientesService()
        {
            requestService = DependencyService.Get<IRequestService>() as IRequestService;
        }

        /// <summary>
        /// Método que obtiene la información de un cliente
        /// </summary>
        /// <param name="guidCliente"></param>
        /// <param name="ct"></param>
        /// <returns></returns>
        public async Task<ClienteGeneralDTO> ObtenerInformacionClienteAsync(Guid guidCliente, CancellationToken ct)
        {
            // Starts as an empty DTO so the method does not hand back null. If the request yields
            // null, or a result whose Dato is null, the caller gets this blank object instead.
            var cliente = new ClienteGeneralDTO();
            // ObtenerCliente is a format template. guidCliente fills its first placeholder in the
            // Guid's default string form, which is 32 hex digits separated by hyphens.
            var endpoint = string.Format(Configuracion.Config.ObtenerCliente, guidCliente);
            var url = Configuracion.Config.UrlApiBase + endpoint;

            var resultadoCliente = await requestService.GetAsync<ResultadoServicio<ClienteGeneralDTO>>(url, ct, Settings.Token);
            if (resultadoCliente != null && resultadoCliente.Dato != null)
            {
                cliente = resultadoCliente.Dato;
            }
            return cliente;
        }

        /// <summary>
        /// Método para obtener información de servicio
        /// </summary>
        /// <param name="guidCliente"></param>
        /// <param name="ct"></param>
        /// <returns></returns>
        public async Task<ResultadoServicio<ClienteServicioDTO>> ObtenerServicioClienteAsync(Guid guidCliente, CancellationToken ct)
        {
            var endpoint = string.Format(Configuracion.Config.ObtenerServicioCliente, guidCliente);
            var url = Configuracion.Config.UrlApiBase + endpoint;

            var resultadoCliente = await requestService.GetAsync<ResultadoServicio<ClienteServicioDTO>>(url, ct,Settings.Token);
            return resultadoCliente;
        }

        /// <summary>
        /// Método para obtener actualizar
        /// </summary>
        /// <param name="cliente"></param>
        /// <param name="ct"></param>
        /// <returns></returns>
        public async Task<ResultadoServicio<ClienteGeneralDTO>> ActualizarInformacionClienteAsync(ConsumidorParcial cliente, CancellationToken ct)
        {
            var url = Configuracion.Config.UrlApiBase + Configuracion.Config.ActualizarInformacionCliente;

            // ConsumidorParcial is posted as the body. The response is read as a ClienteGeneralDTO
            // wrapper and returned without being inspected.
            var actualiza = await requestService.PostAsync<ConsumidorParcial, ResultadoServicio<ClienteGeneralDTO>>(
                url,
                cliente, ct, Settings.Token);
            return actualiza;
        }

        public async Task<ResultadoServicio<ClienteServicioDTO>> CancelarPlanAsync(CancelacionDTO modelo, CancellationToken ct)
        {
            var url = Configuracion.Config.UrlApiBase + Configuracion.Config.CancelarPlan;

            // The cancellation model is posted as the body, and the reply is read as the client's
            // service data inside a ResultadoServicio.
            var actualiza = await requestService.PostAsync<CancelacionDTO, ResultadoServicio<ClienteServicioDTO>>(
                url,
                modelo, ct, Settings.Token);
            return actualiza;
        }

        public async Task<ResultadoServicio<ClienteServicioDTO>> PagarSevicioAsync(PagarDTO modelo, CancellationToken ct)
        {
            var url = Configuracion.Config.UrlApiBase + Configuracion.Config.PagarServicio;

            var actualiza = await requestService.PostAsync<PagarDTO, ResultadoServicio<ClienteServicioDTO>>(
                url,
                modelo, ct, Settings.Token);
            return actualiza;
        }

        public async Task<ResultadoServicio<ServiciosIncluidosDTO>> ObtenerServiciosIncuidosClienteAsync(CancellationToken ct)
        {
            // Uses the client Guid stored in Settings rather than a parameter, so this call must
            // come after Settings.GuidCliente has been set. ObtenerContadoresDelHomeAsync below
            // depends on it in the same way.
            var endpoint = string.Format(Configuracion.Config.ObtenerDetalleServiciosCliente, Settings.GuidCliente);
            var url = Configuracion.Config.UrlApiBase + endpoint;

            var resultadoCliente = await requestService.GetAsync<ResultadoServicio<ServiciosIncluidosDTO>>(url, ct, Settings.Token);
            return resultadoCliente;
        }
        /// <summary>
        /// Metodo para actualizar la clave de operación
        /// </summary>
        /// <param name="modelo"></param>
        /// <param name="ct"></param>
        /// <returns></returns>
        public async Task<ResultadoServicio<EditarClaveOperacionDTO>> EditarClaveOperacionAsync(EditarClaveOperacionDTO modelo, CancellationToken ct)
        {
            var url = Configuracion.Config.UrlApiBase + Configuracion.Config.EditarClaveOperacion;

            // The same EditarClaveOperacionDTO type is sent as the body and expected back as Dato
            // inside the ResultadoServicio wrapper.
            var actualiza = await requestService.PostAsync<EditarClaveOperacionDTO, ResultadoServicio<EditarClaveOperacionDTO>>(
                url,
                modelo, ct, Settings.Token);
            return actualiza;
        }

        /// <summary>
        /// Metodo para obtener contadores del home
        /// </summary>
        /// <param name="ct"></param>
        /// <returns></returns>
        public async Task<ResultadoServicio<ContadoresHomeDTO>> ObtenerContadoresDelHomeAsync(CancellationToken ct)
        {
            var endpoint = string.Format(Configuracion.Config.ObtieneContadoresDelHome, Settings.GuidCliente);
            var url = Configuracion.Config.UrlApiBase + endpoint;

            var contadores = await requestService.GetAsync<ResultadoServicio<ContadoresHomeDTO>>(url, ct, Settings.Token);
            return contadores;
        }
    }
}
