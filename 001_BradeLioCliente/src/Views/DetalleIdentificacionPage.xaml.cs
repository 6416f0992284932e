/*
 * Shows one registered identity document: the constructor passes it and the saved assistant
 * setting to the view model that the XAML created, and each appearance refreshes the token while
 * leaving cancels the view model's pending tasks.
 */
using System;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using BradeLio.Cliente.ViewModels;
using BradeLio.Cliente.Models.Objetos;

namespace BradeLio.Cliente.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DetalleIdentificacionPage : ContentPage
    {
        DetalleIdentificacionViewModel viewModel;

        public DetalleIdentificacionPage(ContenidoCarteraDTO identificacion)
        {
            InitializeComponent();

            NavigationPage.SetBackButtonTitle(this, "Atrás");

            // Valid only after InitializeComponent, which sets BindingContext from the Locator
            // resource.
            viewModel = (DetalleIdentificacionViewModel) BindingContext;

            viewModel.Identificacion = identificacion;
            viewModel.AsistenteActivo = Helpers.Settings.AsistenteActivo;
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
