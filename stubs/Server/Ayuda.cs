/*
 * Stand-in for BradeLio's backend: the help area (FAQ categories with their questions), seeded from
 * Datos/preguntas.json.
 */
using BradeLio.Cliente.Models.Configuration;
using Newtonsoft.Json.Linq;

namespace BradeLio.Servidor
{
    public partial class Estado
    {
        public JArray CategoriasPreguntas { get; } = Cargar<JArray>("preguntas");
    }

    /// <summary>
    /// Preguntas frecuentes.
    /// </summary>
    public static class Ayuda
    {
        public static void Mapear(Rutas rutas, Estado estado)
        {
            rutas.Get(nameof(ConfigDTO.ListaCategoriasyPreguntas), p => Respuesta.Datos(estado.CategoriasPreguntas));
            rutas.Get(nameof(ConfigDTO.ListaPreguntasActivas), p => Respuesta.Datos(estado.CategoriasPreguntas.SelectMany(c => c["Preguntas"])));
        }
    }
}
