/*
 * Manages a user's stored payment methods through the remote API: adding a card, listing methods,
 * choosing the default one, deleting one, and fetching a configuration string. Requests go through
 * the IRequestService resolved from DependencyService and always carry Settings.Token.
 * AgregarFormaPagoAsync and AsignarFormaPagoPorDefectoAsync unwrap the response to its
 * RespuestaSimpleServicio. The other methods return the ResultadoServicio wrapper untouched.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using BradeLio.Cliente.Contracts;
using BradeLio.Cliente.Helpers.Configuracion;
using BradeLio.Cliente.Models.Objetos;
using BradeLio.Cliente.Models.Services;
using Xamarin.Forms;
using BradeLio.Cliente.Helpers;

namespace BradeLio.Cliente.Services.FormaPago
{
    public class FormaPagoService : IFormaPagoService
    {
        /// <summary>
        /// Set once in the constructor and never reassigned; each method below sends its request
        /// through it.
        /// </summary>
        private readonly IRequestService requestService;
        public FormaPagoService()
        {
            requestService = DependencyService.Get<IRequestService>() as IRequestService;
        }

        /// <summary>
        /// Metodo para agregar una forma de pago
        /// </summary>
        /// <param name="tarjeta"></param>
        /// <param name="ct"></param>
        /// <returns></returns>
        public async Task<RespuestaSimpleServicio> AgregarFormaPagoAsync(AgregarTarjetaModel tarjeta, CancellationToken ct)
        {
            // This blank object is returned only when the request itself returns null. If a
            // response arrives, its Dato replaces this object even when Dato is null, so callers
            // can still receive null.
            var respuestaConfirmacion = new RespuestaSimpleServicio();
            var url = Configuracion.Config.UrlApiBase + Configuracion.Config.AgregarFormaPago;
            var respRegistro = await requestService.PostAsync<AgregarTarjetaModel, ResultadoServicio<RespuestaSimpleServicio>>(
                url,
                tarjeta,
                ct ,Settings.Token);

            if (respRegistro != null)
            {
                respuestaConfirmacion = respRegistro.Dato;
            }
            return respuestaConfirmacion;
        }

        /// <summary>
        /// Metodo para obtener forma de pago
        /// </summary>
        /// <param name="guidUsuario"></param>
        /// <param name="ct"></param>
        /// <returns></returns>
        public async Task<ResultadoServicio<FormaPagoDTO>> ObtenerFormasPagoAsync(Guid guidUsuario, CancellationToken ct)
        {
            // guidUsuario fills the first placeholder of the ObtenerFormasPago template before the
            // base address is put in front of it.
            var endpoint = string.Format(Configuracion.Config.ObtenerFormasPago, guidUsuario);
            var url = Configuracion.Config.UrlApiBase + endpoint;

            var formasPago = await requestService.GetAsync<ResultadoServicio<FormaPagoDTO>>(url, ct, Settings.Token);
            return formasPago;
        }

        /// <summary>
        /// Metodo para hacer forma de pago por defectgo
        /// </summary>
        /// <param name="model"></param>
        /// <param name="ct"></param>
        /// <returns></returns>
        public async Task<RespuestaSimpleServicio> AsignarFormaPagoPorDefectoAsync(AsignarFormaPagoPorDefectoDTO model, CancellationToken ct)
        {
            // Unwraps the same way as AgregarFormaPagoAsync. A null response gives this blank
            // object; otherwise respuesta.Dato is returned, and that may be null.
            var respuestaConfirmacion = new RespuestaSimpleServicio();
            var url = Configuracion.Config.UrlApiBase + Configuracion.Config.AsignarFormaPagoPorDefecto;
            var respuesta = await requestService.PostAsync<AsignarFormaPagoPorDefectoDTO, ResultadoServicio<RespuestaSimpleServicio>>(
                url,
                model,
                ct, Settings.Token);

            if (respuesta != null)
            {
                respuestaConfirmacion = respuesta.Dato;
            }
            return respuestaConfirmacion;
        }

        /// <summary>
        /// Metodo para eliminar forma de pago
        /// </summary>
        /// <param name="tarjeta"></param>
        /// <param name="ct"></param>
        /// <returns></returns>
        public async Task<ResultadoServicio<RespuestaSimpleServicio>> EliminaFormaPagoAsync(FormaPagoDTO tarjeta, CancellationToken ct)
        {
            var url = Configuracion.Config.UrlApiBase + Configuracion.Config.EliminaFormaPago;
            // Deletion posts the whole FormaPagoDTO as the body rather than putting an identifier
            // in the URL. The wrapper is returned without being unwrapped.
            var respRegistro = await requestService.PostAsync<FormaPagoDTO, ResultadoServicio<RespuestaSimpleServicio>>(
                url,
                tarjeta,
                ct, Settings.Token);

            return respRegistro;
        }

        /// <summary>
        /// Metodo para obtener configuracion de openpay
        /// </summary>
        /// <returns></returns>
        public async Task<ResultadoServicio<string>> ObtenerConfiguracionOpenpayAsync()
        {
            var url = Configuracion.Config.UrlApiBase + Configuracion.Config.ObtieneConfiguracionOpenpay;

            // A newly constructed default CancellationToken can never be cancelled. The caller
            // therefore cannot stop this request; it runs until IRequestService completes or
            // throws.
            var config = await requestService.GetAsync<ResultadoServicio<string>>(url, new CancellationToken(), Settings.Token);
            return config;
        }
    }
}
