/*
 * Declares the customer's email account operations: listing by customer Guid, deleting, and one
 * call that both creates and edits an account. Each result comes wrapped in ResultadoServicio and
 * each call can be cancelled.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using BradeLio.Cliente.Contracts;
using BradeLio.Cliente.Helpers.Configuracion;
using BradeLio.Cliente.Models.Objetos;
using BradeLio.Cliente.Models.Services;

namespace BradeLio.Cliente.Services.CuentasCorreo
{
    public interface ICuentasCorreoService
    {
        Task<ResultadoServicio<CorreoElectronicoDTO>> ObtenerCuentasCorreoAsync(Guid guidCliente, CancellationToken ct);

        Task<ResultadoServicio<RespuestaSimpleServicio>> EliminarCuentaAsync(CorreoElectronicoDTO cuentaCorreo, CancellationToken ct);

        Task<ResultadoServicio<RespuestaSimpleServicio>> CrearEditarCuentaAsync(CorreoElectronicoDTO cuentaCorreo, CancellationToken ct);
    }
}
