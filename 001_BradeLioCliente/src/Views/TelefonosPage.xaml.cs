/*
 * Shows the customer's two phone numbers from a display copy of the customer passed in, and keeps
 * that original object on the view model. The view model comes from the XAML binding context, so
 * the constructor reads it only after the markup is loaded. Tapping the second number opens the
 * edit page with the original object.
 */
using BradeLio.Cliente.ViewModels;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using System.Threading.Tasks;
using BradeLio.Cliente.Models.Objetos;

namespace BradeLio.Cliente.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TelefonosPage : ContentPage
    {
        private readonly TelefonosViewModel viewModel;

        public TelefonosPage(ClienteGeneralDTO cliente)
        {
            InitializeComponent();

            NavigationPage.SetBackButtonTitle(this, "Atrás");

            // Set by the XAML binding at load, so it must come after InitializeComponent; before
            // that, the view model is missing and the next line fails.
            viewModel = (TelefonosViewModel)BindingContext;
            viewModel.ReferenciaCliente = cliente;
            EstablecerValores(cliente);
        }

        private async void ModificarTelefonoTappedAsync(object sender, EventArgs e)
        {
            // Passes the original customer, not the display copy made below.
            await App.MasterDetail.Detail.Navigation.PushAsync(new ModificarTelefonoPage(viewModel.ReferenciaCliente));
        }

        private void EstablecerValores(ClienteGeneralDTO cliente)
        {
            // Copies only the two phone fields, so the labels bind to an object separate from the
            // reference.
            ClienteGeneralDTO clienteConsultado = new ClienteGeneralDTO
            {
                TelefonoCelular = cliente.TelefonoCelular,
                TelefonoCasa = cliente.TelefonoCasa
            };

            viewModel.Cliente = clienteConsultado;
        }

        protected override async void OnAppearing()
        {
            base.OnAppearing();
            await viewModel.RefreshTokenAsync();
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            viewModel.CancelTasks();
        }

    }
}
