/*
 * Stand-in for BradeLio's backend: the catalogue area (Mexican states, banks, postal-code lookup), seeded
 * from Datos/estados.json, bancos.json and codigospostales.json.
 */
using BradeLio.Cliente.Models.Configuration;
using BradeLio.Cliente.Models.Objetos;

namespace BradeLio.Servidor
{
    public partial class Estado
    {
        public List<CatalogoEstadoRepublicaDTO> EstadosRepublica { get; } = Cargar<List<CatalogoEstadoRepublicaDTO>>("estados");
        public List<BancosTarjetaDTO> Bancos { get; } = Cargar<List<BancosTarjetaDTO>>("bancos");
        public List<CodigoPostal> CodigosPostales { get; } = Cargar<List<CodigoPostal>>("codigospostales");
    }

    /// <summary>
    /// Un código postal con sus colonias.
    /// </summary>
    public class CodigoPostal
    {
        public string PostalCode { get; set; }
        public string AdminCode1 { get; set; }
        public string AdminName1 { get; set; }
        public string AdminName2 { get; set; }
        public string AdminName3 { get; set; }
        public List<string> Colonias { get; set; } = new List<string>();
    }

    /// <summary>
    /// Catálogos.
    /// </summary>
    public static class Catalogos
    {
        public static void Mapear(Rutas rutas, Estado estado)
        {
            rutas.Get(nameof(ConfigDTO.ObtenerEstadosMexico), p => Respuesta.Datos(estado.EstadosRepublica));
            rutas.Get(nameof(ConfigDTO.ObtenerBancos), p => Respuesta.Datos(estado.Bancos));
            rutas.Get(nameof(ConfigDTO.ObtieneUbicacionPorCp), p =>
            {
                var cp = estado.CodigosPostales.FirstOrDefault(c => c.PostalCode == p.Parametro(0));
                if (cp == null)
                {
                    return Respuesta.Falla("No encontramos el código postal.");
                }
                // Una ubicación (UbicacionDTO) por colonia.
                return Respuesta.Datos(cp.Colonias.Select(colonia => new { cp.PostalCode, CountryCode = "MX", cp.AdminCode1, cp.AdminName1, cp.AdminName2, cp.AdminName3, PlaceName = colonia }));
            });
        }
    }
}
