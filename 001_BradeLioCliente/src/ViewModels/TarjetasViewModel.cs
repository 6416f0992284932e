/*
 * Loads the client's cards and opens the add and detail screens. ObtenerTarjetasAsync asks
 * ITarjetasService for the cards of Settings.GuidCliente and copies the wallet-theft status into
 * both CarteraTarjeta and Settings. When that status is set but no card is marked as in the
 * wallet, it calls IIdentificacionesService.RecuperarCarteraAsync and clears the status if that
 * call succeeds. The static ActualizarTarjetas hook lets other screens rerun that load. Service
 * errors are shown as alerts through App.NotificationService.
 */
using BradeLio.Cliente.Controls;
using BradeLio.Cliente.Exceptions;
using BradeLio.Cliente.Helpers;
using BradeLio.Cliente.Helpers.Base;
using BradeLio.Cliente.Models.Enumerators;
using BradeLio.Cliente.Models.Objetos;
using BradeLio.Cliente.Models.Services;
using BradeLio.Cliente.Resources;
using BradeLio.Cliente.Services.Identificaciones;
using BradeLio.Cliente.Services.Tarjetas;
using BradeLio.Cliente.Views;
using System;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;

namespace BradeLio.Cliente.ViewModels
{
    public class TarjetasViewModel : BaseViewModel
    {
        #region Atributos

        private readonly ITarjetasService tarjetasService;
        private readonly IIdentificacionesService identificacionesService;

        private bool procesoCompletado {get; set;}
        public bool ProcesoCompletado { get => procesoCompletado; set { procesoCompletado = value; SetPropertyChanged(nameof(ProcesoCompletado)); } }

        private bool mostrarOpciones { get; set; }
        public bool MostrarOpciones { get => mostrarOpciones; set { mostrarOpciones = value; SetPropertyChanged(nameof(MostrarOpciones)); } }

        private CarteraIdentificacionDTO<ContenidoCarteraDTO> carteraTarjeta { get; set; }
        public CarteraIdentificacionDTO<ContenidoCarteraDTO> CarteraTarjeta { get => carteraTarjeta; set { carteraTarjeta = value; SetPropertyChanged(nameof(CarteraTarjeta)); } }

        #endregion
        #region Observable att

        /// <summary>
        /// Static, so any screen can trigger a reload; each instance built replaces the handler,
        /// so one call reloads only the most recently created instance.
        /// </summary>
        public static Action ActualizarTarjetas { get; set; }

        public CustomCollection<ContenidoCarteraDTO> ListaTarjetas { get; set; }

        #endregion
        #region Comandos

        /// <summary>
        /// The command parameter is unboxed straight to TipoTarjeta, so it must be a TipoTarjeta
        /// value; any other type, or null, throws when the command runs.
        /// </summary>
        public ICommand AgregarTarjetaCommand => new Command(async (tipoTarjeta) => await AgregarTarjetaAsync((TipoTarjeta)tipoTarjeta));

        #endregion
        #region Constructores
        public TarjetasViewModel(ITarjetasService tarjetasService, IIdentificacionesService identificacionesService)
        {
            this.tarjetasService = tarjetasService;
            this.identificacionesService = identificacionesService;

            // Both objects are created before the hook below is assigned, so a reload triggered
            // right away already has a collection and a wallet object to write into.
            ListaTarjetas = new CustomCollection<ContenidoCarteraDTO>();
            CarteraTarjeta = new CarteraIdentificacionDTO<ContenidoCarteraDTO>();

            ActualizarTarjetas = async delegate
            {
                await ObtenerTarjetasAsync();
            };
        }
        #endregion
        #region Metodos

        /// <summary>
        /// Metodo que obtiene la lista de las tarjetas mediante el servicio web 
        /// </summary>
        public async Task ObtenerTarjetasAsync()
        {
            try
            {
                using (new Busy(this))
                {
                    // The third argument, false, is passed as estaEnCartera into the service's URL
                    // format.
                    var respuesta = await tarjetasService.ObtenerTarjetasAsync(Settings.GuidCliente, CancellationToken, false);

                    // Set as soon as any response arrives, whether or not that response reports
                    // success.
                    ProcesoCompletado = true;

                    // All three checks must hold; a failed process, a null Dato or a null
                    // Identificaciones list each take the else branch.
                    if (respuesta.ProcesoExitoso && respuesta.Dato != null && respuesta.Dato.Identificaciones != null )
                    {
                        CarteraTarjeta.EstatusRoboCartera = respuesta.Dato.EstatusRoboCartera;
                        ListaTarjetas.ClearAndAddRange(respuesta.Dato.Identificaciones);

                        Settings.EstatusRoboCartera = respuesta.Dato.EstatusRoboCartera;
                        // A fresh load from the service resets this shared flag.
                        Settings.SeModificoTarjetaIdentificacion = false;
                    }
                    else
                    {
                        // Empties the list and returns, so the recovery check below is skipped.
                        ListaTarjetas.Clear();
                        return;
                    }

                    // Reached only after a successful load, so recovery is based on the data just
                    // received.
                    if (CarteraTarjeta.EstatusRoboCartera)
                        if (ListaTarjetas.Where(x => x.EstaEnCartera).ToList().Count == 0)
                        {
                            // Example: status true and three cards, none with EstaEnCartera, gives
                            // a count of 0 and reaches this request; if even one card were in the
                            // wallet, no request would be sent.
                            var reporte = new ReporteCarteraDTO() { GuidCliente = Settings.GuidCliente };
                            var respuestaCartera = await identificacionesService.RecuperarCarteraAsync(reporte, CancellationToken);

                            // Only a successful recovery clears the flag, in Settings and in
                            // CarteraTarjeta alike; a failed recovery leaves both set to true and
                            // shows no alert.
                            if(respuestaCartera.ProcesoExitoso)
                            {
                                Settings.EstatusRoboCartera = false;
                                CarteraTarjeta.EstatusRoboCartera = false;
                            }

                        }
                }
            }
            catch (ServiceConectivityException)
            {
                // Connectivity failures show the fixed no-network text, cancellations are
                // swallowed silently, and any other exception shows its own message.
                await App.NotificationService.MostrarAlertaAsync(AppResources.TituloNotificacion, AppResources.SinConexionRed);
            }
            catch (CancelTaskException) { }
            catch (Exception ex)
            {
                await App.NotificationService.MostrarAlertaAsync(AppResources.TituloNotificacion, ex.Message);
            }
        }

        /// <summary>
        /// Agregar la tarjeta del tipo que se seleccione
        /// </summary>
        /// <param name="tipoTarjeta">Mediante el parametro configure el tipo de tarjeta a agregar</param>
        private async Task AgregarTarjetaAsync(TipoTarjeta tipoTarjeta)
        {
            // The new page receives a card object that has only TipoTarjeta filled in.
            await App.MasterDetail.Detail.Navigation.PushAsync(new AgregarTarjetaPage(new ContenidoCarteraDTO { TipoTarjeta = tipoTarjeta },false));
        }

        /// <summary>
        /// Muestra la vista con el detalle de la tarjeta
        /// </summary>
        /// <param name="tarjeta">Objeto que tendra los datos de la tarjeta</param>
        public async Task DetalleTarjetaAsync(ContenidoCarteraDTO tarjeta)
        {
            await App.MasterDetail.Detail.Navigation.PushAsync(new DetalleTarjetaPage(tarjeta));
        }

        #endregion
    }
}
