/*
 * Builds the read-only sign-in details page, takes its view model from the XAML binding context,
 * fills it once, and refreshes the token on each appearance.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using BradeLio.Cliente.ViewModels;
using BradeLio.Cliente.Helpers;
using System;

namespace BradeLio.Cliente.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DatosAccesoPage : ContentPage
	{
        readonly DatosAccesoViewModel viewModel;

        public DatosAccesoPage()
		{
            InitializeComponent();

            NavigationPage.SetBackButtonTitle(this, "Atrás");

            // The XAML sets BindingContext from the Locator resource, so it exists only after
            // InitializeComponent; the cast throws if it holds another type.
            viewModel = (DatosAccesoViewModel)BindingContext;
            viewModel.CargarInformacion();
            viewModel.NombreUsuario = Settings.NombreUsuario;
        }

        protected override async void OnAppearing()
        {
            base.OnAppearing();

            // Runs on every appearance, not just the first.
            await viewModel.RefreshTokenAsync();
        }
    }
}
