/*
 * Declares a single call that fetches the customer's compromised information as
 * CorreoVerificadoDTO inside ResultadoServicio, taking only a cancellation token.
 */
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using BradeLio.Cliente.Contracts;
using BradeLio.Cliente.Helpers.Configuracion;
using BradeLio.Cliente.Models.Objetos;
using BradeLio.Cliente.Models.Services;

namespace BradeLio.Cliente.Services.Monitoreo
{
    public interface IMonitoreoService
    {
        Task<ResultadoServicio<CorreoVerificadoDTO>> ObtenerInformacionComprometidaAsync(CancellationToken ct);
    }
}
