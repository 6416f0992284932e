/*
 * Loads the client's identification documents into ListaIdentificaciones and keeps the
 * wallet-theft status in step with Settings. After a successful load, if the theft status is set
 * but no document is marked as in the wallet, it asks the service to recover the wallet. Once that
 * succeeds, it clears the status in both places. The static ActualizarIdentificaciones delegate
 * lets other code trigger the same reload, while the commands and the detail method only push
 * pages. Errors are shown as alerts, except cancellation, which is ignored.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using BradeLio.Cliente.Controls;
using BradeLio.Cliente.Exceptions;
using BradeLio.Cliente.Helpers;
using BradeLio.Cliente.Helpers.Base;
using BradeLio.Cliente.Models.Objetos;
using BradeLio.Cliente.Resources;
using BradeLio.Cliente.Services.Identificaciones;
using BradeLio.Cliente.Views;
using Xamarin.Forms;

namespace BradeLio.Cliente.ViewModels
{
    public class IdentificacionesViewModel : BaseViewModel
    {
        #region Variables
        readonly IIdentificacionesService identificacionesService;
        #endregion

        #region Propiedades
        bool procesoCompletado { get; set; }
        public bool ProcesoCompletado
        {
            get { return procesoCompletado; }
            set
            {
                procesoCompletado = value;
                SetPropertyChanged();
            }
        }

        bool mostrarOpciones { get; set; }
        public bool MostrarOpciones
        {
            get { return mostrarOpciones; }
            set
            {
                mostrarOpciones = value;
                SetPropertyChanged();
            }
        }

        /// <summary>
        /// Created empty in the constructor. Of its members, this class writes only
        /// EstatusRoboCartera, and it does so together with Settings.EstatusRoboCartera.
        /// </summary>
        CarteraIdentificacionDTO<ContenidoCarteraDTO> carteraIdentificacion { get; set; }
        public CarteraIdentificacionDTO<ContenidoCarteraDTO> CarteraIdentificacion
        {
            get { return carteraIdentificacion; }
            set
            {
                carteraIdentificacion = value;
                SetPropertyChanged();
            }
        }

        public CustomCollection<ContenidoCarteraDTO> ListaIdentificaciones { get; set; }

        /// <summary>
        /// Static delegate: every constructed instance replaces the handler, so one call refreshes
        /// the most recently created instance.
        /// </summary>
        public static Action ActualizarIdentificaciones { get; set; }

        /// <summary>
        /// The command parameter's text form must be a GUID, since it goes through ToString and
        /// Guid.Parse. That GUID becomes the identification type of the new entry.
        /// </summary>
        public ICommand AgregarIdentificacionCommand => new Command(async tipoIdentificacion => await AgregarIdentificacionAsync(Guid.Parse(tipoIdentificacion.ToString())));
        #endregion

        #region Constructores
        public IdentificacionesViewModel(IIdentificacionesService identificacionesService)
        {
            this.identificacionesService = identificacionesService;
            ListaIdentificaciones = new CustomCollection<ContenidoCarteraDTO>();
            CarteraIdentificacion = new CarteraIdentificacionDTO<ContenidoCarteraDTO>();
            ActualizarIdentificaciones = async () => await ObtenerIndetificacionesAsync();
        }
        #endregion

        #region Metodos

        public async Task ObtenerIndetificacionesAsync()
        {
            try
            {
                // Busy sits inside the try, so it is disposed before any catch block shows its
                // alert.
                using (new Busy(this))
                {
                    var request = await identificacionesService.ObtenerIdentificacionesAsync(Settings.GuidCliente, this.CancellationToken, false);
                    // Set as soon as the service answers, whether or not the answer was
                    // successful, and never reset here. An exception from the service leaves it
                    // unchanged.
                    ProcesoCompletado = true;

                    if (request.ProcesoExitoso && request.Dato != null && request.Dato.Identificaciones != null)
                    {
                        this.CarteraIdentificacion.EstatusRoboCartera = request.Dato.EstatusRoboCartera;
                        ListaIdentificaciones.ClearAndAddRange(request.Dato.Identificaciones);

                        Settings.EstatusRoboCartera = request.Dato.EstatusRoboCartera;
                        // A successful reload clears the flag that marks an identification card as
                        // modified.
                        Settings.SeModificoTarjetaIdentificacion = false;
                    }
                    else
                    {
                        // On failure the list is emptied but the previous EstatusRoboCartera is
                        // kept, and the check below is skipped.
                        ListaIdentificaciones.Clear();
                        return;
                    }

                    //Se elimina el estatus de carteraRobada si no se encuentra en cartera.
                    if (CarteraIdentificacion.EstatusRoboCartera)
                    {
                        // Counts the documents flagged as in the wallet. For example, three
                        // documents all with EstaEnCartera false give zero and trigger the
                        // recovery call, while a single true one skips it.
                        int totalEnCartera = ListaIdentificaciones.Where(x => x.EstaEnCartera == true).ToList().Count;
                        if (totalEnCartera == 0)
                        {
                            ReporteCarteraDTO recarga = new ReporteCarteraDTO
                            {
                                GuidCliente = Settings.GuidCliente
                            };
                            var carteraRegistrada = await identificacionesService.RecuperarCarteraAsync(recarga, CancellationToken);
                            // If recovery fails, the theft status stays set in both places with no
                            // alert, and the next reload tries again.
                            if (carteraRegistrada.ProcesoExitoso)
                            {
                                Settings.EstatusRoboCartera = false;
                                this.CarteraIdentificacion.EstatusRoboCartera = false;
                            }
                        }
                    }
                }
            }
            catch (ServiceConectivityException)
            {
                await App.NotificationService.MostrarAlertaAsync(AppResources.TituloNotificacion, AppResources.SinConexionRed);
            }
            catch (CancelTaskException) { }
            catch (Exception ex)
            {
                await App.NotificationService.MostrarAlertaAsync(AppResources.TituloNotificacion, ex.Message);
            }
        }

        public async Task DetalleIdentificacionAsync(ContenidoCarteraDTO identificacion)
        {
            // Navigation only; the chosen item is handed to the detail page as is.
            await App.MasterDetail.Detail.Navigation.PushAsync(new DetalleIdentificacionPage(identificacion));
        }

        async Task AgregarIdentificacionAsync(Guid tipoIdentificacion)
        {
            // Opens the add page with a new entry that carries only the type GUID, passing false
            // as the second argument.
            await App.MasterDetail.Detail.Navigation.PushAsync(new AgregarIdentificacionPage(new ContenidoCarteraDTO { GuidTipoIdentificacion = tipoIdentificacion }, false));
        }
        #endregion
    }
}
