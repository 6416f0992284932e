/*
 * Lets the user edit a client's RFC. The view model comes from the XAML binding context, keeps the
 * passed client as its reference and edits a separate copy that holds only the RFC. Appearing
 * refreshes a token, and disappearing cancels the view model's tasks.
 */
using System;
using BradeLio.Cliente.Models.Objetos;
using BradeLio.Cliente.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BradeLio.Cliente.Views
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class ConsultaRFCPage : ContentPage
	{
        private readonly ConsultaRFCViewModel viewModel;

        public ConsultaRFCPage (ClienteGeneralDTO cliente)
		{
			InitializeComponent ();

            // InitializeComponent must run first, because this cast relies on the XAML having set
            // a ConsultaRFCViewModel as BindingContext.
            viewModel = (ConsultaRFCViewModel)BindingContext;
            viewModel.ReferenciaCliente = cliente;
            EstablecerValores(cliente);
		}

        async void OnClickModificarRFC(object sender, EventArgs e)
        {
            await viewModel.ModificarInformacionClienteAsync();
        }

        void EstablecerValores(ClienteGeneralDTO cliente)
        {
            // Only Rfc is copied, so edits bound to viewModel.Cliente change this new object, not
            // the reference client.
            var clienteRfc = new ClienteGeneralDTO()
            {
                Rfc = cliente.Rfc
            };
            viewModel.Cliente = clienteRfc;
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
