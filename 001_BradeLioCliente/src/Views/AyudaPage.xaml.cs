/*
 * Code-behind for the help page, whose tap handlers are wired in the XAML: three push a page onto
 * the app-wide master-detail's detail stack, one opens the dialer, and chat falls back to an alert
 * when offline.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BradeLio.Cliente.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AyudaPage : ContentPage
    {
        #region CONSTANTES
        /// <summary>
        /// The tel: scheme makes Device.OpenUri hand the number to the platform dialer.
        /// </summary>
        private const string TELEFONO = "tel:018005550100";
        #endregion

        #region MÉTODOS
        public AyudaPage()
        {
            InitializeComponent();

            // Sets the back-button caption that pages pushed from here show for returning to this
            // page.
            NavigationPage.SetBackButtonTitle(this, "Atrás");
        }

        private void TelefonoTapped(object sender, EventArgs e)
        {
            Device.OpenUri(new Uri(TELEFONO));
        }

        private async void PreguntasTapped(object sender, EventArgs e)
        {
            await App.MasterDetail.Detail.Navigation.PushAsync(new PreguntasFrecuentesPage());
        }

        private async void ChatTapped(object sender, EventArgs e)
        {
            // Connectivity is read once per tap, so chat opens only if a connection exists at that
            // moment.
            if (App.ConectividadService.ExisteConexion)
            {
                await App.MasterDetail.Detail.Navigation.PushAsync(new ChatPage());
            }
            else
            {
                await App.NotificationService.MostrarAlertaAsync(BradeLio.Cliente.Resources.AppResources.TituloNotificacion, BradeLio.Cliente.Resources.AppResources.SinConexionRed);
            }
        }

        private async void AsistenteTapped(object sender, EventArgs e)
        {
            await App.MasterDetail.Detail.Navigation.PushAsync(new AsistentePage());
        }
        #endregion
    }
}
