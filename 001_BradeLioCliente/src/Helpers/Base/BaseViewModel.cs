using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Threading.Tasks;
using BradeLio.Cliente.Exceptions;
using BradeLio.Cliente.Models.Security;
using BradeLio.Cliente.Resources;
using BradeLio.Cliente.Services.Login;

namespace BradeLio.Cliente.Helpers.Base
{
    /// <summary>
    /// Base of every view model: property notification, the busy flag, the cancellation token its
    /// service calls share, and the renewal of the session token that pages run when they appear.
    /// </summary>
    public class BaseViewModel : INotifyPropertyChanged
    {
        CancellationTokenSource cancellationTokenSource = new CancellationTokenSource();

        public event PropertyChangedEventHandler PropertyChanged;

        private bool isBusy;
        public bool IsBusy
        {
            get { return isBusy; }
            set
            {
                isBusy = value;
                SetPropertyChanged();
            }
        }

        /// <summary>
        /// Passed to every service call of the view model; CancelTasks cancels it and hands out a
        /// new one, so calls started afterwards run normally.
        /// </summary>
        public CancellationToken CancellationToken
        {
            get { return cancellationTokenSource.Token; }
        }

        public void SetPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        /// <summary>
        /// Cancels the view model's running service calls (its page disappears).
        /// </summary>
        public void CancelTasks()
        {
            cancellationTokenSource.Cancel();
            cancellationTokenSource = new CancellationTokenSource();
        }

        /// <summary>
        /// Renews the session token with the refresh token and stores both in Settings. Without a
        /// session (before signing in) it does nothing. When the service no longer accepts the
        /// refresh token the session ends as on expiry (RequestService): MainPage as root,
        /// Settings.Clear() and the TokenExpirado alert. No network gives no alert here: the
        /// page's own calls report it.
        /// </summary>
        public async Task RefreshTokenAsync()
        {
            string refreshToken = Settings.RefreshToken;
            if (string.IsNullOrEmpty(refreshToken))
            {
                return;
            }

            try
            {
                ILoginService loginService = global::CommonServiceLocator.ServiceLocator.Current.GetInstance<ILoginService>();
                AccesoDatos acceso = await loginService.RefreshTokenAsync(CancellationToken);

                // A sign-out or a new sign-in while the call was out keeps the session it left.
                if (Settings.RefreshToken != refreshToken)
                {
                    return;
                }

                Settings.Token = acceso.AccessToken;
                // A token service may keep the refresh token and leave it out of the answer.
                Settings.RefreshToken = acceso.RefreshToken ?? Settings.RefreshToken;
            }
            catch (ServiceAuthenticationException)
            {
                await App.EstablecerPaginaRaizAsync(new MainPage());
                Settings.Clear();
                await App.NotificationService.MostrarAlertaAsync(AppResources.TituloNotificacion, AppResources.TokenExpirado);
            }
            catch (ServiceConectivityException)
            {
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
