/*
 * Retrieves frequently asked questions and their categories from the API. Each method joins
 * UrlApiBase with a configured path, sends an authenticated GET with Settings.Token through the
 * request service obtained once in the constructor, and returns the service result as received,
 * with no null check or unwrapping.
 */
using BradeLio.Cliente.Contracts;
using BradeLio.Cliente.Helpers.Configuracion;
using BradeLio.Cliente.Helpers;
using BradeLio.Cliente.Models.Objetos;
using BradeLio.Cliente.Models.Services;
using System;
using System.Threading;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace BradeLio.Cliente.Services.PreguntasFrecuentes
{
    public class PreguntasFrecuentesService : IPreguntasFrecuentesService
    {
        private readonly IRequestService requestService;

        public PreguntasFrecuentesService()
        {
            // GlobalInstance hands every service built this way the same IRequestService instance,
            // so its implementation has to be registered with DependencyService before this
            // constructor runs.
            this.requestService = DependencyService.Get<IRequestService>(DependencyFetchTarget.GlobalInstance);
        }

        public async Task<ResultadoServicio<CategoriaPreguntaDTO>> ObtenerCategoriasAsync(CancellationToken ct)
        {
            var url = $"{Configuracion.Config.UrlApiBase}{Configuracion.Config.ListaCategoriasyPreguntas}";
            var data = await requestService.GetAsync<ResultadoServicio<CategoriaPreguntaDTO>>(url, ct, Settings.Token);
            return data;
        }

        public async Task<ResultadoServicio<PreguntaFrecuenteDTO>> ObtenerPreguntasFrecuentesAsync(CancellationToken ct)
        {
            // The ListaPreguntasActivas path is used with no argument, so no category is sent in
            // this request.
            var url = $"{Configuracion.Config.UrlApiBase}{Configuracion.Config.ListaPreguntasActivas}";
            var data = await requestService.GetAsync<ResultadoServicio<PreguntaFrecuenteDTO>>(url, ct, Settings.Token);
            return data;
        }
        /// <summary>
        /// Método que obtiene las preguntas frecuentes de acuerdo a su categoria
        /// </summary>
        /// <param name="guidPreguntaCategoria">Categoria de las preguntas a obtener</param>
        /// <param name="ct">Token de cancelación de la tarea</param>
        /// <returns>Respuesta de la peticion</returns>
        public async Task<ResultadoServicio<PreguntaFrecuenteDTO>> ObtenerPreguntasPorCategoriaAsync(Guid guidPreguntaCategoria, CancellationToken ct)
        {
            // The category guid fills the ListaCategoriasyPreguntas template before UrlApiBase is
            // prefixed; a template ending in {0} receives the guid in its default hyphenated form,
            // e.g. 8-4-4-4-12 hex digits.
            var url = $"{Configuracion.Config.UrlApiBase}{string.Format(Configuracion.Config.ListaCategoriasyPreguntas, guidPreguntaCategoria)}";
            var data = await requestService.GetAsync<ResultadoServicio<PreguntaFrecuenteDTO>>(url, ct, Settings.Token);
            return data;
        }
    }
}
