/*
 * Code-behind for the assistant page, which drives the AsistenteViewModel found in the page's
 * BindingContext. The constructor resets the carousel and raises two settings flags. Each time the
 * page appears it reloads client information if flagged, then refreshes the token. Leaving the
 * page cancels the view model's tasks.
 */
using BradeLio.Cliente.Models.Objetos;
using BradeLio.Cliente.ViewModels;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BradeLio.Cliente.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AsistentePage : ContentPage
    {
        private readonly AsistenteViewModel viewModel;

        public AsistentePage()
        {
            InitializeComponent();

            NavigationPage.SetBackButtonTitle(this, "Atrás");

            // The cast depends on InitializeComponent having set the BindingContext to an
            // AsistenteViewModel.
            viewModel = (AsistenteViewModel)BindingContext;
            viewModel.CarouselVisible = false;
            viewModel.CarouselItemPosition = 0;

            // Setting this to true makes the first OnAppearing load the client information.
            Helpers.Settings.SeModificoInformacionCliente = true;
            Helpers.Settings.AsistenteActivo = true;

            ConfiguracionListView.ItemSelected += (sender, e) =>
            {
                ((ListView)sender).SelectedItem = null; // de-select the row
            };
            TarjetasListView.ItemSelected += (sender, e) =>
            {
                ((ListView)sender).SelectedItem = null; // de-select the row
            };
        }

        protected override async void OnAppearing()
        {
            base.OnAppearing();

            if (Helpers.Settings.SeModificoInformacionCliente)
            {
                await viewModel.ObtenerInformacionClienteAsync();
            }

            // This runs on every appearance, after any client reload has finished.
            await viewModel.RefreshTokenAsync();
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            viewModel.CancelTasks();
        }

        private async void ListViewItemTapped(object sender, ItemTappedEventArgs e)
        {
            if (e.Item is OpcionListaSimple item)
            {
                await viewModel.OpcionSeleccionadaTappedAsync(item.Id);
            }
        }

        private void AsistenteCarouselPositionSelected(object sender, CarouselView.FormsPlugin.Abstractions.PositionSelectedEventArgs e)
        {
            // e.NewValue is a list index, but the stored value is that item's Id. For example,
            // index 2 holding Id 7 stores 7.
            viewModel.CarouselItemPosition = viewModel.CarouselLista[e.NewValue].Id;
        }
    }
}
