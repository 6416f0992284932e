/*
 * Declares three asynchronous operations that return ResultadoServicio: parameterless queries for
 * TerminoCondicionDTO and AvisoPrivacidadDTO, and an acceptance call that takes
 * AceptaTermnosModelo and returns RespuestaSimpleServicio.
 */
using BradeLio.Cliente.Models.Objetos;
using BradeLio.Cliente.Models.Services;
using System.Threading;
using System.Threading.Tasks;

namespace BradeLio.Cliente.Services.Terminos
{
    public interface ITerminosService
    {
        Task<ResultadoServicio<TerminoCondicionDTO>> ConsultaTerminosActualesAsync(CancellationToken ct);
        Task<ResultadoServicio<RespuestaSimpleServicio>> AceptarTerminosAsync(AceptaTermnosModelo request, CancellationToken ct);
        Task<ResultadoServicio<AvisoPrivacidadDTO>> ConsultaPoliticasActualesAsync(CancellationToken ct);
    }
}
