/*
 * Shows a wallet page whose view model comes from the XAML binding context and whose
 * identification and card lists are rebuilt as views in two stack layouts, with a carousel that
 * can be shown over them. The lists are loaded on appearing while
 * Settings.SeModificoTarjetaIdentificacion is true, which the constructor sets. They are also
 * reloaded whenever the view model sends the update-wallet message. Both message subscriptions are
 * added in OnAppearing and removed in OnDisappearing, where the view model's tasks are also
 * cancelled.
 */
using BradeLio.Cliente.Controls;
using BradeLio.Cliente.Helpers;
using BradeLio.Cliente.Models.Objetos;
using BradeLio.Cliente.Resources;
using BradeLio.Cliente.ViewModels;
using System;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BradeLio.Cliente.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MiCarteraPage : ContentPage
    {
        private readonly MiCarteraViewModel viewModel;

        public MiCarteraPage()
        {
            InitializeComponent();

            NavigationPage.SetBackButtonTitle(this, "Atrás");

            // The cast throws if the binding context set up by InitializeComponent is not a
            // MiCarteraViewModel.
            viewModel = (MiCarteraViewModel)BindingContext;
            viewModel.ProcesoCompletado = false;
            viewModel.MostrarCarousel = false;

            // Setting the flag here makes the first OnAppearing load the lists.
            Settings.SeModificoTarjetaIdentificacion = true;
        }

        protected override async void OnAppearing()
        {
            base.OnAppearing();

            if (Settings.SeModificoTarjetaIdentificacion)
                await CargarListasAsync();

            SubscribeIdentificacionTapped();

            // Subscribing on every appearance relies on the unsubscribe in OnDisappearing so that
            // handlers do not pile up.
            MessagingCenter.Subscribe<MiCarteraViewModel, bool>(this, AppResources.TipoMessagingCenterActualizarCartera, async (sender, value) =>
            {
                await CargarListasAsync();
            });

            await viewModel.RefreshTokenAsync();
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();

            UnsubscribeIdentificacionTapped();

            MessagingCenter.Unsubscribe<MiCarteraViewModel, bool>(this, AppResources.TipoMessagingCenterActualizarCartera);

            viewModel.CancelTasks();
        }

        /// <summary>
        /// The fetched lists are turned into one view per item at a fixed height of 200, and IsBusy
        /// stays true through both one-second delays.
        /// </summary>
        private async Task CargarListasAsync()
        {
            viewModel.IsBusy = true;
            await viewModel.ObtenerCarteraAsync();

            // Clears and adds are queued on the main thread in call order, so both clears run
            // before any add.
            Device.BeginInvokeOnMainThread(() => {
                IdentificacionesStackLayout.Children.Clear();
            });

            Device.BeginInvokeOnMainThread(() => {
                TarjetasStackLayout.Children.Clear();
            });

            await Task.Delay(1000);

            foreach (var identificacion in viewModel.ListaIdentificaciones)
            {
                // Each lambda captures that iteration's own foreach variable, so each queued add
                // binds the item it was created for.
                Device.BeginInvokeOnMainThread(() => {
                    IdentificacionesStackLayout.Children.Add(new IdentificacionView { BindingContext = identificacion, HeightRequest = 200 });
                });
            }

            foreach (var tarjeta in viewModel.ListaTarjetas)
            {
                Device.BeginInvokeOnMainThread(() => {
                    TarjetasStackLayout.Children.Add(new TarjetaView { BindingContext = tarjeta, HeightRequest = 200 });
                });
            }

            await Task.Delay(1000);

            viewModel.IsBusy = false;
        }


        private void HandlePositionSelected(object sender, CarouselView.FormsPlugin.Abstractions.PositionSelectedEventArgs e)
        {
            // Forwards the carousel's new position to the view model command.
            viewModel.SwipeCarouselCommand.Execute(e.NewValue);
        }

        #region Public

        internal void SubscribeIdentificacionTapped()
        {
            MessagingCenter.Subscribe<ContentView, ContenidoCarteraDTO>(this, AppResources.TipoMessagingCenterContenidoCarteraTapped, async (sender, value) =>
            {
                viewModel.IsBusy = true;
                viewModel.MostrarCarousel = true;
                // The carousel is made visible and given half a second before its position is set
                // to the tapped item's index in ListaTarjetasIdentificaciones.
                await Task.Delay(500);
                CarouselIdentificaciones.Position = viewModel.ListaTarjetasIdentificaciones.IndexOf(value);
                viewModel.IsBusy = false;
            });
        }

        internal void UnsubscribeIdentificacionTapped()
        {
            MessagingCenter.Unsubscribe<ContentView, ContenidoCarteraDTO>(this, AppResources.TipoMessagingCenterContenidoCarteraTapped);
        }

        #endregion

        void MostrarCarouselTapped(object sender, EventArgs e)
        {
            viewModel.MostrarCarousel = true;
        }

        void OcultarCarouselTapped(object sender, EventArgs e)
        {
            viewModel.MostrarCarousel = false;
        }
    }
}
