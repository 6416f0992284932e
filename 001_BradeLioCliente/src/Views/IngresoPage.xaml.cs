/*
 * Login screen code-behind: takes the view model from the XAML binding context, resets its fields,
 * prefills the phone number and starts fingerprint login. Button and entry events are passed on to
 * the view model, and its work is cancelled when the page disappears.
 */
using System;
using System.Threading.Tasks;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using BradeLio.Cliente.Helpers;
using BradeLio.Cliente.ViewModels;
using BradeLio.Cliente.Controls;

namespace BradeLio.Cliente.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class IngresoPage : ContentPage
    {
        IngresoViewModel viewModel;

        public IngresoPage()
        {
            InitializeComponent();

            NavigationPage.SetBackButtonTitle(this, "Atrás");

            // Relies on the XAML having set an IngresoViewModel as BindingContext.
            viewModel = (IngresoViewModel)BindingContext;
            viewModel.MostrarTerminos = false;
            viewModel.TerminosAceptados = false;
            // Copies the saved phone number into both the login setting and the field.
            viewModel.NumeroTelefono = Settings.NumeroLogin = Settings.NumeroTelefono;
            viewModel.Contrasenia = string.Empty;

            // Not awaited, so the constructor returns while fingerprint login runs.
            viewModel.LoginFingerprintAsync().ConfigureAwait(false);
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            // Stops view model work still running after the page leaves the screen.
            viewModel.CancelTasks();
        }

        void NumeroEntryCompleted(object sender, EventArgs e)
        {
            PassEntry.Focus();
        }

        async void ConfimarTerminosClicked(object sender, EventArgs e)
        {
            await viewModel.ConfirmarTerminosAsync();
        }

        async void ButtonIngresarClicked(object sender, EventArgs e)
        {
            await viewModel.IngresarAsync();
        }
    }
}
