/*
 * Lets the signed-in user change their password. The current password, the new one and its
 * confirmation are bound fields; the command encrypts each with ClaseCifrado.CifraString and sends
 * them with Settings.GuidUsuario to the login service. On success it stores the new password in
 * Settings, shows an alert and pops the current detail page. Every failure ends in an alert.
 */
using System;
using System.Threading.Tasks;
using System.Windows.Input;
using BradeLio.Cliente.Exceptions;
using BradeLio.Cliente.Helpers;
using BradeLio.Cliente.Helpers.Base;
using BradeLio.Cliente.Models.Objetos;
using BradeLio.Cliente.Resources;
using BradeLio.Cliente.Services.Login;
using Xamarin.Forms;

namespace BradeLio.Cliente.ViewModels
{
    public class ModificarContraseniaViewModel : BaseViewModel
    {
        private readonly ILoginService loginService;
        /// <summary>
        /// Private auto-properties used as backing stores for the three bound password properties.
        /// </summary>
        string contrasenia { get; set; }
        string nuevaContrasenia { get; set; }
        string confirmacionNuevaContrasenia { get; set; }

        public ModificarContraseniaViewModel(ILoginService loginService)
        {
            this.loginService = loginService;
        }

        public string Contrasenia
        {
            get => contrasenia;
            set
            {
                contrasenia = value;
                SetPropertyChanged();
            }
        }

        public string NuevaContrasenia
        {
            get => nuevaContrasenia;
            set
            {
                nuevaContrasenia = value;
                SetPropertyChanged();
            }
        }

        public string ConfirmacionNuevaContrasenia
        {
            get => confirmacionNuevaContrasenia;
            set
            {
                confirmacionNuevaContrasenia = value;
                SetPropertyChanged();
            }
        }

        public ICommand ModificarContraseniaCommand
        {
            get => new Command(async () => { await ModificarContraseniaAsync(); });
        }

        /// <summary>
        /// The Busy object is disposed when control leaves the using block on any path, whether by
        /// success, alert or a caught exception. The method sends both the new password and its
        /// confirmation and does not compare them itself.
        /// </summary>
        async Task ModificarContraseniaAsync()
        {
            using (new Busy(this))
            {
                try
                {
                    var usuario = new EditarContraseniaModel
                    {
                        Contrasenia = ClaseCifrado.CifraString(Contrasenia),
                        NuevaContrasenia = ClaseCifrado.CifraString(NuevaContrasenia),
                        ConfirmarNuevaContrasenia = ClaseCifrado.CifraString(ConfirmacionNuevaContrasenia),
                        GuidUsuario = Settings.GuidUsuario
                    };

                    var resultado = await loginService.ModificarContraseniaAsync(usuario, CancellationToken);

                    if (resultado.ProcesoExitoso)
                    {
                        // Stores the plain new value from the backing field, not the encrypted
                        // text that was sent.
                        Settings.Contrasenia = nuevaContrasenia;
                        await App.NotificationService.MostrarAlertaAsync(AppResources.TituloNotificacion, AppResources.ModificarContrasenia);
                        // If MainPage is not a MasterDetailPage, the cast throws
                        // InvalidCastException. The general catch then shows that as an alert,
                        // after the success alert has already appeared.
                        await ((MasterDetailPage)Application.Current.MainPage).Detail.Navigation.PopAsync();
                    }
                    else
                        await App.NotificationService.MostrarAlertaAsync(AppResources.TituloNotificacion, resultado.Mensaje);
                }
                catch (ServiceConectivityException)
                {
                    await App.NotificationService.MostrarAlertaAsync(AppResources.TituloNotificacion, AppResources.SinConexionRed);
                }
                catch (CancelTaskException)
                {
                    //Se cancelo a peticion del usuario
                }
                catch (Exception ex)
                {
                    await App.NotificationService.MostrarAlertaAsync(AppResources.TituloNotificacion, ex.Message);
                }
            }
        }
    }
}
