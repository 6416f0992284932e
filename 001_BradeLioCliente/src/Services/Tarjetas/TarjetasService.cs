using BradeLio.Cliente.Contracts;
using BradeLio.Cliente.Helpers;
using BradeLio.Cliente.Helpers.Configuracion;
using BradeLio.Cliente.Models.Objetos;
using BradeLio.Cliente.Models.Services;
using System;
using System.Threading;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace BradeLio.Cliente.Services.Tarjetas
{
    /// <summary>
    /// Wallet endpoints for adding, editing, deleting and reporting cards and IDs, all authorised
    /// with the stored token.
    /// </summary>
    public class TarjetasService : ITarjetasService
    {
        #region Atributos

        private readonly IRequestService requestService;
        
        #endregion

        public TarjetasService()
        {
            requestService = DependencyService.Get<IRequestService>();
        }


        #region Metodos

        /// <summary>
        /// Obtiene los datos de las tarjetas por medio del web service
        /// </summary>
        /// <param name="guidCliente">El guid del cliente que se esta autenticado</param>
        /// <param name="ct">Cancelacion de la operacion</param>
        public async Task<ResultadoServicio<CarteraIdentificacionDTO<ContenidoCarteraDTO>>> ObtenerTarjetasAsync(Guid guidCliente, CancellationToken ct, bool? estaEnCartera )
        {
            // The configured template must contain placeholders {0} and {1}; with a null
            // estaEnCartera the second is replaced by an empty string. For example, a template
            // ending in "?cartera={1}" becomes "?cartera=False" for false.
            var modelo = Configuracion.Config.UrlApiBase + string.Format(Configuracion.Config.ObtieneTarjetas, guidCliente,estaEnCartera);
            return await requestService.GetAsync<ResultadoServicio<CarteraIdentificacionDTO<ContenidoCarteraDTO>>>(modelo, ct, Settings.Token);
        }

        /// <summary>
        /// Este metodo envia al web service la tarjeta o identificacion oficial que deseamos agregar
        /// </summary>
        /// <param name="clienteTarjeta">El objeto con todos los datos necesarios  a enviar</param>
        /// <param name="ct">Cancelacion de la operacion</param>
        public async Task<ResultadoServicio<ContenidoCarteraDTO>> AgregarTarjetaAsync(ContenidoCarteraDTO clienteTarjeta, CancellationToken ct)
        {
            var modelo = Configuracion.Config.UrlApiBase + Configuracion.Config.AgregarTarjeta;
            // Returns the stored item in the result, so the caller can take values assigned by the
            // server.
            return await requestService.PostAsync<ContenidoCarteraDTO, ResultadoServicio<ContenidoCarteraDTO>>(modelo, clienteTarjeta, ct, Settings.Token);
        }

        /// <summary>
        /// Elimina la tarjeta que se indique mediante el web service
        /// </summary>
        /// <param name="clienteTarjeta">El objeto con los datos necesarios para la consulta</param>
        /// <param name="ct">Cancelacion de la operacion</param>
        public async Task<ResultadoServicio<RespuestaSimpleServicio>> ElimnarTarjetaAsync(ContenidoCarteraDTO clienteTarjeta, CancellationToken ct)
        {
            // Deletion is sent as a POST carrying the whole item.
            var modelo = Configuracion.Config.UrlApiBase + Configuracion.Config.EliminarTarjeta;
            return await requestService.PostAsync<ContenidoCarteraDTO, ResultadoServicio<RespuestaSimpleServicio>>(modelo, clienteTarjeta, ct, Settings.Token);
        }

        /// <summary>
        /// Envia la lista de tarjetas para editar los nombres que se asignaron
        /// </summary>
        /// <param name="clienteTarjeta">Objeto que contendra el nombre que se asigno a la tarjeta</param>
        /// <param name="ct">Cancelacion de la operacion</param>
        public async Task<ResultadoServicio<ContenidoCarteraDTO>> EditarTarjetaAsync(ContenidoCarteraDTO clienteTarjeta, CancellationToken ct)
        {
            var modelo = Configuracion.Config.UrlApiBase + Configuracion.Config.ActualizaTarjeta;
            return await requestService.PostAsync<ContenidoCarteraDTO, ResultadoServicio<ContenidoCarteraDTO>>(modelo, clienteTarjeta, ct, Settings.Token);
        }

        /// <summary>
        /// Reportar una tarjeta de la cartera del cliente
        /// </summary>
        public async Task<ResultadoServicio<RespuestaSimpleServicio>> ReporteTarjetaAsync(ReporteContenidoCarteraDTO reporte, CancellationToken ct)
        {
            // Reports a single item, unlike the whole-wallet recovery in the identifications
            // service.
            var modelo = Configuracion.Config.UrlApiBase + Configuracion.Config.ReportarTarjeta;
            return await requestService.PostAsync<ReporteContenidoCarteraDTO, ResultadoServicio<RespuestaSimpleServicio>>(modelo, reporte, ct, Settings.Token);
        }
        #endregion
    }
}
