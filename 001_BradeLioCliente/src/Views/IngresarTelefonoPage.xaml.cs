/*
 * Code-behind for a page whose view model comes from the XAML binding context; it clears the phone
 * number, forwards the button click to the view model's command, refreshes a token on appearing
 * and cancels view-model tasks on disappearing.
 */
using Xamarin.Forms;
using BradeLio.Cliente.ViewModels;

namespace BradeLio.Cliente.Views
{
    public partial class IngresarTelefonoPage : ContentPage
    {
        IngresarTelefonoViewModel viewModel;
        public IngresarTelefonoPage()
        {
            InitializeComponent();

            NavigationPage.SetBackButtonTitle(this, "Atrás");

            // Works only after InitializeComponent, which must set the binding context to this
            // view model type, or the cast fails.
            viewModel = (IngresarTelefonoViewModel)BindingContext;
            viewModel.Telefono = null;
        }

        void RecuperarClicked(object sender, System.EventArgs e)
        {
            viewModel.RecuperarCommand.Execute(null);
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
