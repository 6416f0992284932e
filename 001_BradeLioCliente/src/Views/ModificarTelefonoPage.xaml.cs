/*
 * Edits a client's home phone number: the constructor loads the client and its current number into
 * the view model, the page refreshes a token on appearing, cancels the view model's tasks on
 * disappearing, and a click submits the change.
 */
using BradeLio.Cliente.Models.Objetos;
using BradeLio.Cliente.ViewModels;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BradeLio.Cliente.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ModificarTelefonoPage : ContentPage
    {
        private readonly ModificarTelefonoViewModel viewModel;
        public ModificarTelefonoPage(ClienteGeneralDTO cliente)
        {
            this.InitializeComponent();

            // The cast only works after InitializeComponent, since only the XAML can have set
            // BindingContext to a ModificarTelefonoViewModel here.
            viewModel = (ModificarTelefonoViewModel)this.BindingContext;

            viewModel.ReferenciaCliente = cliente;
            viewModel.NumeroTelefono = cliente.TelefonoCasa;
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

        /// <summary>
        /// The handler is async void because event handlers must return void.
        /// </summary>
        private async void OnClickModificarTelefono(object sender, EventArgs e) => await viewModel.ModificarInformacionClienteAsync();
    }
}
