/*
 * Shows the client's payment methods in a Xamarin.Forms list and lets a tap make one the default.
 * OnAppearing loads the list and subscribes to deletions; OnDisappearing unsubscribes and cancels
 * pending view-model tasks, so the two stay paired.
 */
using BradeLio.Cliente.Controls;
using BradeLio.Cliente.Helpers;
using BradeLio.Cliente.Models.Objetos;
using BradeLio.Cliente.ViewModels;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BradeLio.Cliente.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class FormasPagoPage : ContentPage
    {
        readonly FormasPagoViewModel viewModel;

        public FormasPagoPage()
        {
            InitializeComponent();

            NavigationPage.SetBackButtonTitle(this, "Atrás");
            // The XAML's BindingContext must already be a FormasPagoViewModel once
            // InitializeComponent returns.
            viewModel = (FormasPagoViewModel)this.BindingContext;

            FormasDePagoLista.ItemSelected += (sender, e) =>
            {
                var formaPagoLista = ((ListView)sender);
                // Clears the row highlight after each selection; taps are handled separately in
                // ListaItemTapped.
                formaPagoLista.SelectedItem = null;
            };
        }

        protected async override void OnAppearing()
        {
            base.OnAppearing();

            viewModel.IsBusy = true;

            var formasPago = viewModel.ListaFormasPago;

            // Uses the view model's cancellation token, which CancelTasks in OnDisappearing can
            // cancel mid-load.
            var lista = await viewModel.formasPagoHelper.ObtenerFormasPagoAsync(Settings.GuidCliente, viewModel.CancellationToken);

            formasPago.ClearAndAddRange(lista);

            viewModel.IsBusy = false;

            viewModel.SubscribeEliminarFormaPago();

            await viewModel.RefreshTokenAsync();
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();

            viewModel.UnsubscribeEliminarFormaPago();
            viewModel.CancelTasks();
        }

        async void ListaItemTapped(object sender, ItemTappedEventArgs e)
        {
            if (e.Item is FormaPagoDTO opcion)
            {
                if (await viewModel.formasPagoHelper.AsignarFormaPagoDefectoAsync(opcion, viewModel.CancellationToken))
                {
                    // Runs only when the helper reports success, and before the tapped option is
                    // flagged, so the new default is set last.
                    viewModel.DeseleccionarLista();

                    opcion.EsPorDefecto = true;
                }
            }
        }
    }
}
