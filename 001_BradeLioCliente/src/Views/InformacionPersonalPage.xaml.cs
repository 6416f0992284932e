/*
 * Shows a client's names for editing. The constructor takes the view model from the XAML binding
 * context and gives it two things: the passed client as a reference, and a copy holding only the
 * four name fields. The modify button hands off to the view model, appearing refreshes a token,
 * and disappearing cancels the view model's tasks.
 */
using BradeLio.Cliente.Models.Objetos;
using BradeLio.Cliente.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
namespace BradeLio.Cliente.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class InformacionPersonalPage : ContentPage
	{
        private readonly InformacionPersonalViewModel viewModel;
        public InformacionPersonalPage (ClienteGeneralDTO cliente)
		{
			InitializeComponent ();
            // The cast depends on BindingContext already being set by InitializeComponent, so it
            // must come after that call.
            viewModel = (InformacionPersonalViewModel)BindingContext;
            viewModel.ReferenciaCliente = cliente;
            EstablecerValores(cliente);
            // Both second-name behaviors start as valid instead of waiting for input.
            SegundoNombreBehavior.IsValid = true;
            SegundoApellidoBehavior.IsValid = true;
        }

        private async void OnClickModificarInformacionPersonal(object sender, System.EventArgs e)
        {
            await viewModel.ModificarInformacionClienteAsync();
        }

        private void EstablecerValores(ClienteGeneralDTO cliente)
        {
            // The copy is a separate object from ReferenciaCliente, so changing its fields leaves
            // the passed client's fields unchanged.
            ClienteGeneralDTO cpDTO = new ClienteGeneralDTO()
            {
                PrimerNombre = cliente.PrimerNombre,
                SegundoNombre = cliente.SegundoNombre,
                ApPaterno = cliente.ApPaterno,
                ApMaterno = cliente.ApMaterno
            };
            viewModel.Cliente = cpDTO;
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

        /// <summary>
        /// Each Completed handler moves focus to the next entry in order.
        /// </summary>
        private void PrimerNombreEntryCompleted(object sender, System.EventArgs e)
        {
            SegundoNombreEntry.Focus();
        }

        private void SegundoNombreEntryCompleted(object sender, System.EventArgs e)
        {
            PrimerApellidoEntry.Focus();
        }

        private void PrimerApellidoEntryCompleted(object sender, System.EventArgs e)
        {
            SegundoApellidoEntry.Focus();
        }
    }
}
