/*
 * Declares the catalog lookups: states of Mexico, banks, and a location found by postal code. Each
 * returns its DTO inside ResultadoServicio and can be cancelled; the postal code comes after the
 * token.
 */
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using BradeLio.Cliente.Contracts;
using BradeLio.Cliente.Helpers.Configuracion;
using BradeLio.Cliente.Models.Objetos;
using BradeLio.Cliente.Models.Services;

namespace BradeLio.Cliente.Services.Catalogos
{
    public interface ICatalogosService
    {
        Task<ResultadoServicio<CatalogoEstadoRepublicaDTO>> ObtenerEstadosMexicoAsync(CancellationToken ct);

        Task<ResultadoServicio<BancosTarjetaDTO>> ObtenerBancosAsync(CancellationToken ct);

        Task<ResultadoServicio<UbicacionDTO>> ObtenerUbicacionPorCpAsync(CancellationToken ct, string cp);
    }
}
