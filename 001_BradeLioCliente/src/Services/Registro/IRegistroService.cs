/*
 * Declares four asynchronous operations that return ResultadoServicio: two parameterless PlanDTO
 * queries, a PlanDTO result keyed by the codigoActivacion string, and a registration call that
 * takes and returns ClienteDTO.
 */
using BradeLio.Cliente.Models.Objetos;
using BradeLio.Cliente.Models.Services;
using System.Threading;
using System.Threading.Tasks;

namespace BradeLio.Cliente.Services.Registro
{
    public interface IRegistroService
    {
        Task<ResultadoServicio<PlanDTO>> ObtenerPlanesAsync(CancellationToken ct);
        Task<ResultadoServicio<PlanDTO>> ObtenerPlanesMovilAsync(CancellationToken ct);
        Task<ResultadoServicio<PlanDTO>> ValidarClaveAsync(string codigoActivacion, CancellationToken ct);
        Task<ResultadoServicio<ClienteDTO>> RegistrarClienteAsync(ClienteDTO cliente, CancellationToken ct);
    }
}
