/*
 * Declares the payment method operations: adding a card, listing a user's methods, setting the
 * default, deleting one, and reading the Openpay configuration.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using BradeLio.Cliente.Contracts;
using BradeLio.Cliente.Helpers.Configuracion;
using BradeLio.Cliente.Models.Objetos;
using BradeLio.Cliente.Models.Services;

namespace BradeLio.Cliente.Services.FormaPago
{
    public interface IFormaPagoService
    {
        /// <summary>
        /// Adding a card and setting the default return a bare RespuestaSimpleServicio, while
        /// listing and deleting wrap their results in ResultadoServicio.
        /// </summary>
        Task<RespuestaSimpleServicio> AgregarFormaPagoAsync(AgregarTarjetaModel tarjeta, CancellationToken ct);

        Task<ResultadoServicio<FormaPagoDTO>> ObtenerFormasPagoAsync(Guid guidUsuario, CancellationToken ct);

        Task<RespuestaSimpleServicio> AsignarFormaPagoPorDefectoAsync(AsignarFormaPagoPorDefectoDTO model, CancellationToken ct);

        Task<ResultadoServicio<RespuestaSimpleServicio>> EliminaFormaPagoAsync(FormaPagoDTO tarjeta, CancellationToken ct);

        /// <summary>
        /// The only member that takes no CancellationToken.
        /// </summary>
        Task<ResultadoServicio<string>> ObtenerConfiguracionOpenpayAsync();
    }
}
