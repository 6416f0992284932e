/*
 * Code-behind that takes its view model from the XAML-set binding context, starts loading the
 * terms on construction, refreshes the token on each appearance and cancels the view model's tasks
 * on leaving.
 */
using BradeLio.Cliente.ViewModels;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BradeLio.Cliente.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TerminosYCondicionesPage : ContentPage
    {
        readonly TerminosYCondicionesViewModel viewModel;

        public TerminosYCondicionesPage()
        {
            InitializeComponent();
            // BindingContext is assigned by the XAML from the Locator, so this cast needs
            // InitializeComponent to have run first.
            viewModel = (TerminosYCondicionesViewModel)BindingContext;
            viewModel.ConsultaTerminosActualesAsync().ConfigureAwait(false);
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
