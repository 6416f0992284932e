/*
 * Builds a screen of three option sections (personal information, financial information, account)
 * from lists the view model supplies. The view model comes from the binding context the XAML sets.
 * A shared settings flag, raised on construction, makes an appearance reload client data and
 * rebuild the sections, while the token is refreshed on every appearance. Leaving the page cancels
 * the view model's pending tasks.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using BradeLio.Cliente.Controls;
using BradeLio.Cliente.ViewModels;
using BradeLio.Cliente.Helpers;
using BradeLio.Cliente.Models.Objetos;

namespace BradeLio.Cliente.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ProtecionWEPIDPage : ContentPage
    {
        readonly ProteccionWEPIDViewModel viewModel;

        public ProtecionWEPIDPage()
        {
            InitializeComponent();

            NavigationPage.SetBackButtonTitle(this, "Atrás");

            // Must follow InitializeComponent, which sets the BindingContext from XAML; the cast
            // throws if it holds another type.
            viewModel = (ProteccionWEPIDViewModel)BindingContext;
            // Raised here so the first OnAppearing fetches client data and builds the sections.
            Settings.SeModificoInformacionCliente = true;
        }

        protected async override void OnAppearing()
        {
            base.OnAppearing();

            if (Settings.SeModificoInformacionCliente)
            {
                await viewModel.ObtenerInformacionClienteAsync();
                // Runs only after the fetch is awaited, so the sections are built from the new
                // data.
                CargarListas();
            }

            await viewModel.RefreshTokenAsync();
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            viewModel.CancelTasks();
        }

        private void CargarListas()
        {
            // Clearing first stops a reload from appending duplicate rows after the earlier ones.
            InformacionPersonalStackLayout.Children.Clear();
            InformacionFinancieraStackLayout.Children.Clear();
            MiCuentaStackLayout.Children.Clear();

            foreach (OpcionMenuDTO dto in viewModel.ListaInformacionPersonal)
            {
                ProteccionWEPIDView stackViewActivoParque = new ProteccionWEPIDView { BindingContext = dto, Cliente = viewModel.Cliente };
                InformacionPersonalStackLayout.Children.Add(stackViewActivoParque);
            }

            foreach (OpcionMenuDTO dto in viewModel.ListaInformacionFinanciera)
            {
                ProteccionWEPIDView stackViewActivoParque = new ProteccionWEPIDView { BindingContext = dto, Cliente = viewModel.Cliente };
                InformacionFinancieraStackLayout.Children.Add(stackViewActivoParque);
            }

            foreach (OpcionMenuDTO dto in viewModel.ListaMiCuenta)
            {
                ProteccionWEPIDView stackViewActivoParque = new ProteccionWEPIDView { BindingContext = dto, Cliente = viewModel.Cliente };
                MiCuentaStackLayout.Children.Add(stackViewActivoParque);
            }
        }
    }
}
