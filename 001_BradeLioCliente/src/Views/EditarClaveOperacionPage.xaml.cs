/*
 * Sets up a page for entering or changing an operation key. The constructor takes the view model
 * from the XAML-created binding context, clears both key fields and switches to edit mode when a
 * key is already stored. Showing the page refreshes the token, saving goes to the view model, and
 * pressing Enter moves focus down the entries.
 */
using System;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BradeLio.Cliente.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class EditarClaveOperacionPage : ContentPage
    {
        private readonly ViewModels.EditarClaveOperacionViewModel viewModel;

        public EditarClaveOperacionPage()
        {
            InitializeComponent();

            // Expects InitializeComponent to have set BindingContext to this view model type, or
            // the cast or the next line throws.
            viewModel = (ViewModels.EditarClaveOperacionViewModel)BindingContext;
            viewModel.ClaveOperacion = null;
            viewModel.ClaveConfirmacion = null;
            viewModel.Editar = !String.IsNullOrEmpty(Helpers.Settings.ClaveOperacion);
            viewModel.Autorizado = viewModel.Editar;
            // The current-key check starts as passed only when no key is stored, so first-time
            // setup needs no current key.
            ClaveActualBehavior.IsValid = String.IsNullOrEmpty(Helpers.Settings.ClaveOperacion);
        }

        protected override async void OnAppearing()
        {
            base.OnAppearing();

            // Runs on every appearance, after the base call.
            await viewModel.RefreshTokenAsync();
        }
        private async void GuardarClicked(object sender, EventArgs e)
        {
            await viewModel.GuardarClaveOperacionAsync();
        }

        private void ClaveActualCompleted(object sender, EventArgs e)
        {
            // La clave actual se completo, mandar focus al siguiente control
            ClaveOperacionEntry.Focus();
        }

        private void ClaveOperacionCompleted(object sender, EventArgs e)
        {
            // La clave de operacion se completo, mandar focus al siguiente control
            ClaveConfirmacionEntry.Focus();
        }
    }
}
