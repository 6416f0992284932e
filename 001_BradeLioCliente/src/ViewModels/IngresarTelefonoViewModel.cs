/*
 * Sends the phone number typed on the screen to the login service to request temporary access. On
 * success it moves on to the email confirmation page; otherwise it shows why the request failed.
 * The view binds Telefono and triggers RecuperarCommand, which runs RecuperarAsync. Every error
 * ends as an alert on the shared notification service, except a cancellation, which is dropped
 * quietly.
 */
using System;
using System.Threading.Tasks;
using BradeLio.Cliente.Exceptions;
using BradeLio.Cliente.Helpers.Base;
using BradeLio.Cliente.Models.Objetos;
using BradeLio.Cliente.Models.Services;
using BradeLio.Cliente.Resources;
using BradeLio.Cliente.Services.Login;
using BradeLio.Cliente.Views;
using Xamarin.Forms;

namespace BradeLio.Cliente.ViewModels
{
    public class IngresarTelefonoViewModel : BaseViewModel
    {
        private readonly ILoginService loginService;

        private string telefono { get; set; }
        public string Telefono
        {
            get { return telefono; }
            set
            {
                telefono = value;
                SetPropertyChanged("Telefono");
            }
        }

        public IngresarTelefonoViewModel(ILoginService loginService)
        {
            this.loginService = loginService;
        }

        public Command RecuperarCommand
        {
            get
            {
                // Each read of the property builds a new Command, and nothing awaits the async
                // lambda, so RecuperarAsync must handle its own errors.
                return new Command(async () =>
                {
                    await RecuperarAsync();
                });
            }
        }

        private async Task RecuperarAsync()
        {
            try
            {
                // Busy is scoped inside the try, so it is disposed before any catch block shows
                // its alert.
                using (new Busy(this))
                {
                    ResultadoServicio<RespuestaTextoConfirmacionModel> resultado = await loginService.GeneraAccesoTemporalAsync(Telefono, CancellationToken);

                    // A failed result is reported with the service's own Mensaje text rather than
                    // as an exception.
                    if (resultado.ProcesoExitoso)
                    {
                        await App.MasterDetail.Detail.Navigation.PushAsync(new ConfirmarCorreoPage());
                    }
                    else
                    {
                        await App.NotificationService.MostrarAlertaAsync(AppResources.TituloNotificacion, resultado.Mensaje);
                    }
                }
            }
            catch (ServiceAuthenticationException ex)
            {
                await App.NotificationService.MostrarAlertaAsync(AppResources.TituloNotificacion, ex.Content);
            }
            catch (ServiceConectivityException)
            {
                await App.NotificationService.MostrarAlertaAsync(AppResources.TituloNotificacion, AppResources.SinConexionRed);
            }
            catch (CancelTaskException)
            {
            }
            catch (Exception ex)
            {
                await App.NotificationService.MostrarAlertaAsync(AppResources.TituloNotificacion, ex.Message);
            }
        }
    }
}
