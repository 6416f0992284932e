/*
 * Signs in with a phone number and a temporary password. When the server says the password must be
 * changed, it opens the page for choosing a new one. ConfirmarContraseniaAsync encrypts the typed
 * password with ClaseCifrado.CifraString and sends it with the phone number to the login service.
 * The returned access data is handed to NuevaContraseniaPage. Errors become alerts, except
 * cancellation, which ends quietly.
 */
using BradeLio.Cliente.Exceptions;
using BradeLio.Cliente.Helpers;
using BradeLio.Cliente.Helpers.Base;
using BradeLio.Cliente.Models.Security;
using BradeLio.Cliente.Resources;
using BradeLio.Cliente.Services.Login;
using BradeLio.Cliente.Views;
using System;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace BradeLio.Cliente.ViewModels
{
    public class ContraseniaProvisionalViewModel : BaseViewModel
    {
        #region Atributos

        private readonly ILoginService loginService;

        #endregion

        #region Propiedades

        #region NumeroTelefono

        /// <summary>
        /// Backing storage for NumeroTelefono.
        /// </summary>
        string numeroTelefono { get; set; }

        public string NumeroTelefono
        {
            get
            {
                return this.numeroTelefono;
            }
            set
            {
                this.numeroTelefono = value;
                SetPropertyChanged(nameof(NumeroTelefono));
            }
        }

        #endregion

        #region ContraseniaProvisional

        /// <summary>
        /// Backing storage for ContraseniaProvisional. The plain text stays here, and only the
        /// encrypted form is sent.
        /// </summary>
        string contraseniaProvisional { get; set; }

        public string ContraseniaProvisional
        {
            get
            {
                return this.contraseniaProvisional;
            }
            set
            {
                this.contraseniaProvisional = value;
                SetPropertyChanged(nameof(ContraseniaProvisional));
            }
        }

        #endregion

        #endregion

        public ContraseniaProvisionalViewModel(ILoginService loginService)
        {
            this.loginService = loginService;
        }

        public async Task ConfirmarContraseniaAsync()
        {
            try
            {
                // Here the Busy scope sits inside the try, so it is disposed before any catch
                // block shows its alert.
                using (new Busy(this))
                {
                    AccesoDatos accesoDatos = await this.loginService.IngresarAsync(this.NumeroTelefono, ClaseCifrado.CifraString(ContraseniaProvisional), this.CancellationToken);

                    // Only the exact string "1" triggers navigation. Any other value, null
                    // included, leaves the user on this page with no message.
                    if(accesoDatos.RequiereCambioClave == "1")
                    {
                        await App.MasterDetail.Detail.Navigation.PushAsync(new NuevaContraseniaPage(accesoDatos));
                    }
                }
            }
            catch (ServiceAuthenticationException ex)
            {
                // Authentication failures show the exception's Content rather than its Message.
                await App.NotificationService.MostrarAlertaAsync(AppResources.TituloNotificacion, ex.Content);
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
    }
}
