/*
 * Lists, creates, edits and deletes a client's e-mail accounts on the remote API. Listing is a GET
 * with the client Guid formatted into the ObtenerCuentasCorreo template. Deleting and saving POST
 * the CorreoElectronicoDTO itself. All calls go through the IRequestService resolved in the
 * constructor and carry Settings.Token. Each returns the ResultadoServicio wrapper without
 * inspecting it.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using BradeLio.Cliente.Contracts;
using BradeLio.Cliente.Helpers;
using BradeLio.Cliente.Helpers.Configuracion;
using BradeLio.Cliente.Models.Objetos;
using BradeLio.Cliente.Models.Services;
using Xamarin.Forms;

namespace BradeLio.Cliente.Services.CuentasCorreo
{
    public class CuentasCorreoService : ICuentasCorreoService
    {
        /// <summary>
        /// Resolved once from Xamarin.Forms DependencyService and never reassigned; every method
        /// sends its request through it.
        /// </summary>
        private readonly IRequestService requestService;
        public CuentasCorreoService()
        {
            requestService = DependencyService.Get<IRequestService>() as IRequestService;
        }

        /// <summary>
        /// Obtener las cuentas de correo del cliente
        /// </summary>
        /// <param name="guidCliente"></param>
        /// <param name="ct"></param>
        /// <returns></returns>
        public async Task<ResultadoServicio<CorreoElectronicoDTO>> ObtenerCuentasCorreoAsync(Guid guidCliente, CancellationToken ct)
        {
            var endpoint = string.Format(Configuracion.Config.ObtenerCuentasCorreo, guidCliente);
            var url = Configuracion.Config.UrlApiBase + endpoint;

            var correos = await requestService.GetAsync<ResultadoServicio<CorreoElectronicoDTO>>(url, ct, Settings.Token);
            return correos;
        }

        /// <summary>
        /// Eliminar una cuenta
        /// </summary>
        /// <param name="cuentaCorreo"></param>
        /// <param name="ct"></param>
        /// <returns></returns>
        public async Task<ResultadoServicio<RespuestaSimpleServicio>> EliminarCuentaAsync(CorreoElectronicoDTO cuentaCorreo, CancellationToken ct)
        {
            // Deletion uses POST with the whole account DTO as the body, rather than a Guid placed
            // in the URL.
            var url = Configuracion.Config.UrlApiBase + Configuracion.Config.EliminarCuenta;

            var resultado = await requestService.PostAsync<CorreoElectronicoDTO, ResultadoServicio<RespuestaSimpleServicio>>(
                url,
                cuentaCorreo, ct, Settings.Token);
            return resultado;
        }

        /// <summary>
        /// Editar o crear una cuenta
        /// </summary>
        /// <param name="cuentaCorreo"></param>
        /// <param name="ct"></param>
        /// <returns></returns>
        public async Task<ResultadoServicio<RespuestaSimpleServicio>> CrearEditarCuentaAsync(CorreoElectronicoDTO cuentaCorreo, CancellationToken ct)
        {
            // The Editar flag picks the endpoint: true posts to EditarCuenta and false posts to
            // CrearCuenta, with the same DTO sent either way. A null cuentaCorreo throws
            // NullReferenceException here, before any request is made.
            var url = Configuracion.Config.UrlApiBase + (cuentaCorreo.Editar ? Configuracion.Config.EditarCuenta : Configuracion.Config.CrearCuenta);

            var resultado = await requestService.PostAsync<CorreoElectronicoDTO, ResultadoServicio<RespuestaSimpleServicio>>(
                url,
                cuentaCorreo,
                ct, Settings.Token);
            return resultado;
        }
    }
}
