/*
 * Start screen that offers sign-in or registration and, when a phone number is saved, moves
 * straight on to IngresoPage.
 */
using BradeLio.Cliente.Helpers;
using BradeLio.Cliente.Views;
using Xamarin.Forms;

namespace BradeLio.Cliente
{
    public partial class MainPage : ContentPage
    {
        public MainPage()
        {
            InitializeComponent();

            NavigationPage.SetBackButtonTitle(this, "Atrás");

            if (!string.IsNullOrEmpty(Settings.NumeroTelefono))
            {
                // Deferred because this page is built inside CrearMasterDetailPage before
                // App.MasterDetail is assigned; the queued push runs once that handle exists.
                Device.BeginInvokeOnMainThread(async () =>
                {
                    await App.MasterDetail.Detail.Navigation.PushAsync(new IngresoPage());
                });
            }
        }

        private async void OnClickIngresarPrincipal(object sender, System.EventArgs e)
        {
            await App.MasterDetail.Detail.Navigation.PushAsync(new IngresoPage());
        }

        private async void OnClickRegistrarme(object sender, System.EventArgs e)
        {
            await App.MasterDetail.Detail.Navigation.PushAsync(new RegistroSeleccionaPlanPage());
        }
    }
}
