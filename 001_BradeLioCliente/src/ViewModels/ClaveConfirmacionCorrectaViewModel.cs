/*
 * Signs the user in once their confirmation key has been accepted. IngresarCommand logs in with
 * the phone number and the encrypted password stored in Settings. It then runs the fingerprint
 * check and passes the returned user to LoginHelper for validation. Both helpers come from the
 * ServiceLocator stored under the "Locator" application resource, which must exist before this
 * view model is built.
 */
using System;
using System.Threading.Tasks;
using System.Windows.Input;
using BradeLio.Cliente.Exceptions;
using BradeLio.Cliente.Helpers;
using BradeLio.Cliente.Helpers.Base;
using BradeLio.Cliente.Resources;
using BradeLio.Cliente.Services.Login;
using Xamarin.Forms;

namespace BradeLio.Cliente.ViewModels
{
	public class ClaveConfirmacionCorrectaViewModel : BaseViewModel
	{
		#region Fields

		private readonly ILoginService loginService;
		private readonly LoginHelper loginHelper;
		private readonly FingerprintHelper fingerprintHelper;
		#endregion

		#region Commands

		public ICommand IngresarCommand
		{
			get
			{
				return new Command(
					async () => await IngresarAsync());
			}
		}
		#endregion

		#region Constructores

		public ClaveConfirmacionCorrectaViewModel(ILoginService loginServices)
		{
			loginService = loginServices;
			loginHelper = ((ServiceLocator)global::Xamarin.Forms.Application.Current.Resources["Locator"]).LoginHelper;
			fingerprintHelper = ((ServiceLocator)global::Xamarin.Forms.Application.Current.Resources["Locator"]).FingerprintHelper;
		}
		#endregion

		#region Methods

		private async Task IngresarAsync()
		{
			try
			{
				// The IsBusy check makes repeated taps during a sign-in do nothing.
				if (!IsBusy)
					using (new Busy(this))
					{
						// The steps run in order: login, then the fingerprint check, then user
						// validation. A failure at any step skips the ones after it.
						var usuario = await loginService.IngresarAsync(Settings.NumeroTelefono, ClaseCifrado.CifraString(Settings.Contrasenia), CancellationToken);
						await fingerprintHelper.ValidarFingerprintAsync();
						await loginHelper.ValidarUsuarioAsync(usuario, CancellationToken);
					}
			}
			catch (ServiceAuthenticationException exp)
			{
				// Authentication failures show the content returned with the exception rather than
				// a generic text.
				await App.NotificationService.MostrarAlertaAsync(AppResources.TituloNotificacion, exp.Content);
			}
			catch (ServiceConectivityException)
			{
				await App.NotificationService.MostrarAlertaAsync(AppResources.TituloNotificacion, AppResources.SinConexionRed);
			}
			catch (CancelTaskException)
			{
			}
			catch (Exception exp)
			{
				await App.NotificationService.MostrarAlertaAsync(AppResources.TituloNotificacion, exp.Message);
			}
		}
		#endregion
	}
}
