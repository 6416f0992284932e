/*
 * Declares the customer account operations: reading the profile and the contracted service,
 * updating fields from a partial model, cancelling or paying the plan, reading included services
 * and home counters, and changing the operation key. Every call is asynchronous and takes a
 * cancellation token.
 */
using System;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using BradeLio.Cliente.Contracts;
using BradeLio.Cliente.Helpers.Configuracion;
using BradeLio.Cliente.Models.Objetos;
using BradeLio.Cliente.Models.Services;

namespace BradeLio.Cliente.Services.Clientes
{
    public interface IClientesService
    {
        /// <summary>
        /// Unlike the other members, this returns the bare DTO, so callers handle it without a
        /// ResultadoServicio wrapper.
        /// </summary>
        Task<ClienteGeneralDTO> ObtenerInformacionClienteAsync(Guid guidCliente, CancellationToken ct);

        Task<ResultadoServicio<ClienteServicioDTO>> ObtenerServicioClienteAsync(Guid guidCliente, CancellationToken ct);

        Task<ResultadoServicio<ClienteGeneralDTO>> ActualizarInformacionClienteAsync(ConsumidorParcial cliente, CancellationToken ct);

        Task<ResultadoServicio<ClienteServicioDTO>> CancelarPlanAsync(CancelacionDTO modelo, CancellationToken ct);

        Task<ResultadoServicio<ClienteServicioDTO>> PagarSevicioAsync(PagarDTO modelo, CancellationToken ct);

        Task<ResultadoServicio<ServiciosIncluidosDTO>> ObtenerServiciosIncuidosClienteAsync(CancellationToken ct);

        Task<ResultadoServicio<ContadoresHomeDTO>> ObtenerContadoresDelHomeAsync(CancellationToken ct);

        Task<ResultadoServicio<EditarClaveOperacionDTO>> EditarClaveOperacionAsync(EditarClaveOperacionDTO modelo, CancellationToken ct);
    }
}
