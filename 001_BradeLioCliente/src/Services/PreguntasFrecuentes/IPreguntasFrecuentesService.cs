/*
 * Declares three asynchronous read operations, each taking a CancellationToken and returning a
 * ResultadoServicio. One yields CategoriaPreguntaDTO, and two yield PreguntaFrecuenteDTO, the
 * second of these narrowed by a category Guid.
 */
using BradeLio.Cliente.Models.Objetos;
using BradeLio.Cliente.Models.Services;
using System;
using System.Threading;
using System.Threading.Tasks;

namespace BradeLio.Cliente.Services.PreguntasFrecuentes
{
    public interface IPreguntasFrecuentesService
    {
        Task<ResultadoServicio<CategoriaPreguntaDTO>> ObtenerCategoriasAsync(CancellationToken ct);
        Task<ResultadoServicio<PreguntaFrecuenteDTO>> ObtenerPreguntasFrecuentesAsync(CancellationToken ct);
        Task<ResultadoServicio<PreguntaFrecuenteDTO>> ObtenerPreguntasPorCategoriaAsync(Guid guidPreguntaCategoria, CancellationToken ct);
    }
}
