/*
 * Adds a bank card as a payment method. Card fields are bound to Tarjeta and are typed by the user
 * or filled in when an "EscaneoCorrecto" message arrives through MessagingCenter. The add command
 * turns the card into an Openpay token when the platform supports it, then sends the last four
 * digits and the token id to the payment service. On success it shows an alert and pops the
 * current page; each failure type becomes its own alert.
 */
namespace BradeLio.Cliente.ViewModels
{
    using System.Windows.Input;
    using System.Threading.Tasks;
    using Xamarin.Forms;
    using BradeLio.Cliente.Exceptions;
    using BradeLio.Cliente.Helpers;
    using BradeLio.Cliente.Helpers.Base;
    using BradeLio.Cliente.Models.Objetos;
    using BradeLio.Cliente.Models.Openpay;
    using BradeLio.Cliente.Resources;
    using BradeLio.Cliente.Services.FormaPago;

    /// <summary>
    /// Agregar forma pago view model.
    /// </summary>
    public class AgregarFormaPagoViewModel : BaseViewModel
    {
        /// <summary>
        /// The forma pago service.
        /// </summary>
        private readonly IFormaPagoService formaPagoService;

        /// <summary>
        /// Gets or sets the tarjeta.
        /// </summary>
        /// <value>The tarjeta.</value>
        private Card tarjeta { get; set; }

        /// <summary>
        /// Gets or sets the tarjeta.
        /// </summary>
        /// <value>The tarjeta.</value>
        public Card Tarjeta
        {
            get
            {
                return tarjeta;
            }

            set
            {
                tarjeta = value;
                SetPropertyChanged(nameof(Tarjeta));
            }
        }

        /// <summary>
        /// Gets the agregar tarjeta command.
        /// </summary>
        /// <value>The agregar tarjeta command.</value>
        public ICommand AgregarTarjetaCommand
        {
            get { return new Command(async () => await AgregarTarjetaAsync()); }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="AgregarFormaPagoViewModel"/> class.
        /// </summary>
        public AgregarFormaPagoViewModel(IFormaPagoService formaPagoService)
        {
            this.formaPagoService = formaPagoService;
            // Created before the scan subscription so the handler always has an instance to write
            // into.
            Tarjeta = new Card();

            #region Escuchar lectura tarjeta
            // The handler sets fields on the current Tarjeta object rather than assigning a new
            // card, so the Tarjeta setter and its change notification do not run.
            MessagingCenter.Subscribe<CardScanDTO>(this, "EscaneoCorrecto", (sender) =>
            {
                Tarjeta.Number = sender.CardNumber;
                Tarjeta.ExpirationMonth = sender.ExpirationMonth;
                Tarjeta.ExpirationYear = sender.ExpirationYear;
            });
            #endregion
        }

        /// <summary>
        /// Agregars the tarjeta async.
        /// </summary>
        /// <returns>The tarjeta async.</returns>
        private async Task AgregarTarjetaAsync()
        {
            // Busy wraps the whole try, so the busy state also covers the alerts, and it is
            // disposed on every exit, including the early return on cancellation.
            using (new Busy(this))
            {
                try
                {
                    // The fresh Token is used as is when Openpay is not supported; otherwise the
                    // created token replaces it.
                    var token = new Token();

                    if (CrossOpenpay.IsSupported)
                    {
                        token = await CrossOpenpay.Current.CreateTokenFromCardAsync(Tarjeta, CancellationToken);
                    }

                    // Digitos takes the last four characters of the card number; for example, a
                    // 16-digit number gives Substring(12, 4). A number shorter than four
                    // characters throws, and the general catch shows the exception message.
                    var nuevaFormaPagoTarjeta = new AgregarTarjetaModel
                    {
                        GuidCliente = Settings.GuidCliente,
                        Marca = token.Card.Brand,
                        Tipo = "Tarjeta",
                        Digitos = tarjeta.Number.Substring(tarjeta.Number.Length - 4, 4),
                        NombreCompleto = tarjeta.HolderName,
                        TarjetaOpenPayId = token.Id,
                        EsPorDefecto = true
                    };

                    var response = await formaPagoService.AgregarFormaPagoAsync(nuevaFormaPagoTarjeta, CancellationToken);
                    if (response.ProcesoExitoso)
                    {
                        await App.NotificationService.MostrarAlertaAsync(AppResources.TituloNotificacion, AppResources.TarjetaAgregada);
                        // Pops the Detail page of the MasterDetailPage main page, going back to
                        // the previous page only after the user has seen the success alert.
                        await ((MasterDetailPage)Application.Current.MainPage).Detail.Navigation.PopAsync();
                    }
                    else
                    {
                        await App.NotificationService.MostrarAlertaAsync(AppResources.TituloNotificacion, response.Mensaje);
                    }
                }
                catch (ServiceOpenPayException ex)
                {
                    // The Openpay error content is appended after the resource text, separated by
                    // a space.
                    await App.NotificationService.MostrarAlertaAsync(AppResources.TituloNotificacion, AppResources.ErrorOpenpay + " " + ex.Content);
                }
                catch (ServiceConectivityException)
                {
                    await App.NotificationService.MostrarAlertaAsync(AppResources.TituloNotificacion, AppResources.SinConexionRed);
                }
                catch (CancelTaskException)
                {
                    // A cancelled task ends without any alert.
                    return;
                }
                catch (System.Exception ex)
                {
                    // Fatal error ckeck catch
                    await App.NotificationService.MostrarAlertaAsync(AppResources.TituloNotificacion, ex.Message);
                }
            }
        }
    }
}
