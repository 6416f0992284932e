using BradeLio.Cliente.Contracts;
using BradeLio.Cliente.Helpers;
using BradeLio.Cliente.Helpers.Configuracion;
using BradeLio.Cliente.Models.Objetos;
using BradeLio.Cliente.Models.Services;
using System.Threading;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace BradeLio.Cliente.Services.Terminos
{
    /// <summary>
    /// Thin wrappers over IRequestService for the terms and privacy endpoints; each call sends the
    /// stored session token.
    /// </summary>
    public class TerminosService : ITerminosService
    {
        private readonly IRequestService requestService;

        public TerminosService()
        {
            // Resolved once per service instance, so an IRequestService must be registered with
            // DependencyService before this constructor runs.
            requestService = DependencyService.Get<IRequestService>();
        }

        /// <summary>
        /// Este metodo consulta los terminos actuales por medio del web service
        /// </summary>
        public async Task<ResultadoServicio<TerminoCondicionDTO>> ConsultaTerminosActualesAsync(CancellationToken ct)
        {
            // The endpoint path is appended straight to the base URL, so one of the two configured
            // values has to supply the joining slash.
            var modelo = Configuracion.Config.UrlApiBase + Configuracion.Config.ConsultaTerminosActuales;
            return await requestService.GetAsync<ResultadoServicio<TerminoCondicionDTO>>(modelo, ct, Settings.Token);
        }

        /// <summary>
        /// Este metodo envia la confirmacion de la aceptacion de los terminos por medio del web serice
        /// </summary>
        public async Task<ResultadoServicio<RespuestaSimpleServicio>> AceptarTerminosAsync(AceptaTermnosModelo request, CancellationToken ct)
        {
            // Posts the acceptance and returns only the simple success/failure envelope.
            var modelo = Configuracion.Config.UrlApiBase + Configuracion.Config.AceptarTerminos;
            return await requestService.PostAsync<AceptaTermnosModelo, ResultadoServicio<RespuestaSimpleServicio>>(modelo, request, ct, Settings.Token);
        }


        /// <summary>
        /// Este metodo consulta las politicas de privacidad actuales por medio del web service
        /// </summary>
        public async Task<ResultadoServicio<AvisoPrivacidadDTO>> ConsultaPoliticasActualesAsync(CancellationToken ct)
        {
            var modelo = Configuracion.Config.UrlApiBase + Configuracion.Config.ConsultaPoliticasActuales;
            return await requestService.GetAsync<ResultadoServicio<AvisoPrivacidadDTO>>(modelo, ct, Settings.Token);
        }
    }
}
