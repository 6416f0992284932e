/*
 * Code-behind for a password-change page: it takes its view model from the XAML-set
 * BindingContext, clears the three password fields, refreshes a token whenever the page appears
 * and cancels the view model's tasks when it disappears.
 */
using BradeLio.Cliente.ViewModels;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BradeLio.Cliente.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ModificarContraseniaPage : ContentPage
    {
        private readonly ModificarContraseniaViewModel viewModel;

        public ModificarContraseniaPage()
        {
            this.InitializeComponent();

            // InitializeComponent must run first because it sets BindingContext; a context of
            // another type makes this cast throw.
            this.viewModel = (ModificarContraseniaViewModel)BindingContext;

            this.viewModel.Contrasenia = null; this.viewModel.NuevaContrasenia = null; this.viewModel.ConfirmacionNuevaContrasenia = null;
        }

        protected override async void OnAppearing()
        {
            base.OnAppearing();

            await this.viewModel.RefreshTokenAsync();
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();

            this.viewModel.CancelTasks();
        }

        private void OnClickModificarContrasenia(object sender, EventArgs e)
        {
            // The button simply runs the view model's command.
            this.viewModel.ModificarContraseniaCommand.Execute(null);
        }

        private void ContraseniaActualEntryCompleted(object sender, EventArgs e)
        {
            // Pressing Completed moves focus along current, new, then confirmation fields.
            NuevaContraseniaEntry.Focus();
        }

        private void NuevaContraseniaEntryCompleted(object sender, EventArgs e)
        {
            ConfirmarContraseniaEntry.Focus();
        }

    }
}
