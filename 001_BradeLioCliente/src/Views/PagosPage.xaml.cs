/*
 * Page code-behind that takes its view model from the XAML binding context, starts loading the
 * service on construction, refreshes the token on each appearance and cancels the view model's
 * tasks on leaving.
 */
using BradeLio.Cliente.ViewModels;
using System;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BradeLio.Cliente.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PagosPage : ContentPage
    {
        private readonly PagosViewModel viewModel;

        public PagosPage()
        {
            InitializeComponent();
            NavigationPage.SetBackButtonTitle(this, "Atrás");
            // Must follow InitializeComponent, which assigns the XAML BindingContext.
            viewModel = (PagosViewModel)BindingContext;
            // Not awaited, so the constructor returns before the service loads.
            viewModel.ObtenerServicioAsync().ConfigureAwait(false);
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
