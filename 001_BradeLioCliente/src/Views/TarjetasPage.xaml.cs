/*
 * Shows the user's cards through the TarjetasViewModel held in the page's BindingContext and
 * drives loading and the options panel from page events. Each time the page appears it hides the
 * options, reloads cards only when Settings.SeModificoTarjetaIdentificacion is set, then refreshes
 * the token, and leaving the page cancels the view model's tasks.
 */
using BradeLio.Cliente.Controls;
using BradeLio.Cliente.Helpers;
using BradeLio.Cliente.Models.Objetos;
using BradeLio.Cliente.Resources;
using BradeLio.Cliente.ViewModels;
using System;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BradeLio.Cliente.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TarjetasPage : ContentPage
    {
        readonly TarjetasViewModel viewModel;
        private const int NUMERO_MAXIMO_TARJETAS = 5;

        public TarjetasPage()
        {
            InitializeComponent();

            NavigationPage.SetBackButtonTitle(this, "Atrás");

            // The cast needs BindingContext to hold a TarjetasViewModel once InitializeComponent
            // has run.
            viewModel = (TarjetasViewModel)BindingContext;

            viewModel.ProcesoCompletado = false;

            viewModel.ListaTarjetas.Clear();

            // Clearing the selection at once keeps no row highlighted, while taps go to
            // TarjetasListaItemTapped.
            TarjetasLista.ItemSelected += (sender, e) =>
            {
                ((ListView)sender).SelectedItem = null;
            };

            // Setting the flag here makes the first OnAppearing load cards into the list cleared
            // above.
            Settings.SeModificoTarjetaIdentificacion = true;
        }

        protected async override void OnAppearing()
        {
            base.OnAppearing();
            viewModel.MostrarOpciones = false;

            if (Settings.SeModificoTarjetaIdentificacion)
            {
                await viewModel.ObtenerTarjetasAsync();
            }

            await viewModel.RefreshTokenAsync();
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            viewModel.CancelTasks();
        }

        async void TarjetasListaItemTapped(object sender, ItemTappedEventArgs e)
        {
            if (e.Item is ContenidoCarteraDTO tarjeta)
            {
                await viewModel.DetalleTarjetaAsync(tarjeta);
            }
        }

        async void AgregarClickedAsync(object sender, EventArgs e)
        {
            // With five or more cards the alert shows and the options are not toggled, while with
            // four the toggle goes ahead.
            if (viewModel.ListaTarjetas.Any() && viewModel.ListaTarjetas.Count >= NUMERO_MAXIMO_TARJETAS)
            {
                await App.NotificationService.MostrarAlertaAsync(AppResources.TituloNotificacion, AppResources.MensajeMaximoTarjetas);
                return;
            }

            viewModel.MostrarOpciones = !viewModel.MostrarOpciones;

            // Fades the options panel in or out over 300 ms to match the toggled state.
            await Opciones.FadeTo(viewModel.MostrarOpciones ? 1 : 0, 300, Easing.SpringIn);
        }
    }
}
