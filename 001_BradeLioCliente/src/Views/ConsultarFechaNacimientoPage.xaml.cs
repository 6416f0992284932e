/*
 * Lets the user edit a client's birth date. The constructor takes the view model from the page's
 * BindingContext, keeps the passed client as a reference, and gives the view model a new client
 * object that carries only the birth date. A save tap hands the work to the view model. Appearing
 * refreshes the token, and disappearing cancels the view model's tasks.
 */
using System;
using BradeLio.Cliente.Models.Objetos;
using BradeLio.Cliente.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BradeLio.Cliente.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ConsultarFechaNacimientoPage : ContentPage
    {
        private readonly ConsultarFechaNacimientoViewModel viewModel;
        /// <summary>
        /// The value is negative so that AddYears moves back in time.
        /// </summary>
        private const int AÑO_MAXIMO = -16;
        public ConsultarFechaNacimientoPage(ClienteGeneralDTO cliente)
        {
             InitializeComponent();

			// InitializeComponent must run first so that BindingContext holds this view model
			// type; otherwise the cast throws.
			viewModel = (ConsultarFechaNacimientoViewModel) BindingContext;

			viewModel.ReferenciaCliente = cliente;

			EstablecerValores(cliente);
        }

        async void GuardarClicked(object sender, EventArgs e)
        {
            await viewModel.ModificarInformacionClienteAsync();
        }

        private void EstablecerValores(ClienteGeneralDTO cliente)
        {
            // The picker's latest selectable date is 16 years before now.
            FechaNacDatePicker.MaximumDate = DateTime.Now.AddYears(AÑO_MAXIMO);

            // Only the birth date is copied, so the picker edits this separate object and not the
            // referenced client.
            var clienteVM = new ClienteGeneralDTO
            {
                FechaNacimiento = cliente.FechaNacimiento
            };

            viewModel.Cliente = clienteVM;
        }

		protected async override void OnAppearing()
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
