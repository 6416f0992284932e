/*
 * Shows the client's payment methods and lets a tap make one the default. The plan stored in
 * Settings is read into the view model at construction. Each time the page appears it subscribes
 * to removal messages, reloads the list for the client stored in Settings, then refreshes the
 * token; leaving the page unsubscribes and cancels pending work.
 */
using System;
using Newtonsoft.Json;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using BradeLio.Cliente.Controls;
using BradeLio.Cliente.Helpers;
using BradeLio.Cliente.Models.Objetos;
using BradeLio.Cliente.ViewModels;
namespace BradeLio.Cliente.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SeleccionarFormaPagoReactivarPage : ContentPage
    {
        readonly SeleccionarFormaPagoReactivarViewModel viewModel;

        public SeleccionarFormaPagoReactivarPage()
        {
            InitializeComponent();
            // The XAML must set a SeleccionarFormaPagoReactivarViewModel as BindingContext, or
            // this cast fails.
            viewModel = (SeleccionarFormaPagoReactivarViewModel)this.BindingContext;
            viewModel.PlanSeleccionado = JsonConvert.DeserializeObject<PlanDTO>(Settings.PlanSeleccionado);

            FormasDePagoLista.ItemSelected += (sender, e) =>
            {
                var lista = (ListView)sender;
                // Clearing the selection keeps rows from staying highlighted, so the same row can
                // be tapped again.
                lista.SelectedItem = null;
            };
        }

        protected async override void OnAppearing()
        {
            base.OnAppearing();
            viewModel.SubscribeEliminarFormaPago();

            viewModel.IsBusy = true;
            viewModel.ListaFormasPago.ClearAndAddRange(await viewModel.formasPagoHelper.ObtenerFormasPagoAsync(Settings.GuidCliente, viewModel.CancellationToken));
            viewModel.IsBusy = false;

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
                    // Runs only when the helper reports success: other options are cleared before
                    // this one is flagged, leaving a single default.
                    viewModel.DeseleccionarLista();
                    opcion.EsPorDefecto = true;
                }
            }
        }
    }
}
