/*
 * Runs the privacy-policy page: its view model comes from the XAML binding context, the
 * constructor starts loading the policy without waiting for it, each appearance refreshes the
 * token, and each disappearance cancels pending view-model work.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using System.Net.Http.Headers;

using BradeLio.Cliente.ViewModels;
using BradeLio.Cliente.Exceptions;
using BradeLio.Cliente.Models;


namespace BradeLio.Cliente.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PoliticasDePrivacidadPage : ContentPage
    {
        readonly PoliticasViewModel viewModel;

        public PoliticasDePrivacidadPage()
        {
            InitializeComponent();
            // BindingContext is set by the XAML during InitializeComponent, so this cast must
            // follow that call.
            viewModel = (PoliticasViewModel)BindingContext;

            // Not awaited, so the constructor returns while loading continues.
            viewModel.ConsultaPoliticasActualesAsync().ConfigureAwait(false);
        }

        protected override async void OnAppearing()
        {
            base.OnAppearing();
            await viewModel.RefreshTokenAsync();
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();

            // Runs on every disappearance, including when the page appears again later.
            viewModel.CancelTasks();
        }
    }
}
