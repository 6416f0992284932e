/*
 * Backs the personal-data step of registration. It shows the current terms and privacy notice,
 * tracks whether the user accepted the terms, and then either registers at once or moves on to the
 * card step. ConsultaTerminosActualesAsync loads both documents, AceptarTerminosCommand toggles
 * acceptance, and RegistrarClienteAsync picks the next step from Settings.EsPorCodigo. Cliente is
 * read here but not filled, so the caller has to set it before registering.
 */
using BradeLio.Cliente.Exceptions;
using BradeLio.Cliente.Helpers;
using BradeLio.Cliente.Helpers.Base;
using BradeLio.Cliente.Models.Enumerators;
using BradeLio.Cliente.Models.Objetos;
using BradeLio.Cliente.Models.Services;
using BradeLio.Cliente.Resources;
using BradeLio.Cliente.Services.Terminos;
using BradeLio.Cliente.Views;
using System;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;

namespace BradeLio.Cliente.ViewModels
{
    public class RegistroDatosPersonalesViewModel : BaseViewModel
    {
        #region Properties

        private readonly ITerminosService terminosService;
        /// <summary>
        /// Taken from the application's "Locator" resource; the card step obtains its helper the
        /// same way.
        /// </summary>
        private readonly RegistroHelper registroHelper;

        private EstatusRegistro estatus { get; set; }
        public EstatusRegistro Estatus { get => estatus; set { estatus = value; SetPropertyChanged(nameof(Estatus)); } }

        private ClienteDTO cliente { get; set; }
        public ClienteDTO Cliente { get => cliente; set { cliente = value; SetPropertyChanged(nameof(Cliente)); } }

        private TerminoCondicionDTO terminosYCondiciones { get; set; }
        public TerminoCondicionDTO TerminosYCondiciones { get => terminosYCondiciones; set { terminosYCondiciones = value; SetPropertyChanged(nameof(TerminosYCondiciones)); } }

        private AvisoPrivacidadDTO avisoPrivacidad { get; set; }
        public AvisoPrivacidadDTO AvisoPrivacidad { get => avisoPrivacidad; set { avisoPrivacidad = value; SetPropertyChanged(nameof(AvisoPrivacidad)); } }

        private bool terminosAceptados { get; set; }
        public bool TerminosAceptados { get => terminosAceptados; set { terminosAceptados = value; SetPropertyChanged(nameof(TerminosAceptados)); } }

        private bool mostrarTerminos { get; set; }
        public bool MostrarTerminos { get => mostrarTerminos; set { mostrarTerminos = value; SetPropertyChanged(nameof(MostrarTerminos)); } }

        #endregion

        #region Commands
        public ICommand AceptarTerminosCommand => new Command(() => AceptarTerminos());

        #endregion

        #region Constructor

        public RegistroDatosPersonalesViewModel(ITerminosService terminosService)
        {
            // Fixes this screen's stage in the registration sequence; the card, plan and last-step
            // view models each set their own value.
            Estatus = EstatusRegistro.DatosPersonales;
            this.terminosService = terminosService;
            // Looks up the "Locator" entry in the application resources and casts it to
            // ServiceLocator, so the constructor fails if that entry is missing or of another
            // type.
            registroHelper = ((ServiceLocator)Application.Current.Resources["Locator"]).RegistroHelper;
        }

        #endregion

        #region Methods

        public async Task RegistrarClienteAsync()
        {
            // Code-based signups register at once with a null card; otherwise the card page is
            // pushed with this Cliente. Neither branch catches exceptions, so failures from the
            // helper or from navigation reach the caller.
            if (Settings.EsPorCodigo)
            {
                using (new Busy(this))
                {
                    await registroHelper.RegistrarTarjetaAsync(null, Cliente, CancellationToken);
                }
            }
            else
            {
                await App.MasterDetail.Detail.Navigation.PushAsync(new RegistroDatosTarjetaPage(Cliente));              
            }
        }

        /// <summary>
        /// Consulta los términos y condiciones aplicados en el momento del proceso de registro
        /// </summary>
        /// <returns></returns>
        public async Task ConsultaTerminosActualesAsync()
        {
            try
            {
                // Busy sits inside the try, so it is disposed before any catch handler shows its
                // alert.
                using (new Busy(this))
                {
                    var respuesta = await terminosService.ConsultaTerminosActualesAsync(CancellationToken);
                    // A successful answer with a null Dato counts as a failure and shows Mensaje.
                    if (respuesta.ProcesoExitoso && respuesta.Dato != null)
                    {
                        TerminosYCondiciones = respuesta.Dato;
                    }
                    else
                    {
                        await App.NotificationService.MostrarAlertaAsync(AppResources.TituloNotificacion, respuesta.Mensaje);
                    }

                    // This request still runs when the terms request failed without throwing, so
                    // one call can show up to two alerts. An exception in the terms request skips
                    // it.
                    var respuestaPoliticas = await terminosService.ConsultaPoliticasActualesAsync(CancellationToken);
                    if (respuestaPoliticas.ProcesoExitoso && respuestaPoliticas.Dato != null)
                    {
                        AvisoPrivacidad = respuestaPoliticas.Dato;
                    }
                    else
                    {
                        await App.NotificationService.MostrarAlertaAsync(AppResources.TituloNotificacion, respuestaPoliticas.Mensaje);
                    }
                }
            }
            catch (ServiceConectivityException ex)
            {
                await App.NotificationService.MostrarAlertaAsync(AppResources.TituloNotificacion, AppResources.SinConexionRed);
            }
            catch (CancelTaskException ex1)
            {

            }
            catch (Exception ex2)
            {
                await App.NotificationService.MostrarAlertaAsync(AppResources.TituloNotificacion, ex2.Message);
            }
        }

        private void AceptarTerminos()
        {
            // Toggles rather than sets, so a second tap withdraws acceptance.
            TerminosAceptados = !TerminosAceptados;
        }
        #endregion
    }
}
