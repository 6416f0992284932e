/*
 * Shows a credit report's list of accounts, hands each tapped account to the view model to open
 * its detail, and refreshes the token each time the page appears.
 */
using System;
using System.Collections.Generic;
using BradeLio.Cliente.Helpers;
using BradeLio.Cliente.Models.Objetos;
using BradeLio.Cliente.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BradeLio.Cliente.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DetalleReporteDetalleCuentasPage : ContentPage
    {
        readonly DetalleReporteDetalleCuentasViewModel viewModel;
        public DetalleReporteDetalleCuentasPage(ReporteCreditoDTO reporte, List<ReporteCCCuentaDTO> listaCuentas)
        {
            InitializeComponent();
            NavigationPage.SetBackButtonTitle(this, "Atrás");
            // The view model comes from the BindingContext set by InitializeComponent, so this
            // must run after it, and the cast throws if the XAML binds another type.
            viewModel = (DetalleReporteDetalleCuentasViewModel)BindingContext;
            viewModel.Reporte = reporte;
            viewModel.ListaCuentas.ClearAndAddRange(listaCuentas);
            // Resetting SelectedItem after every selection leaves no row highlighted, so the same
            // account can be tapped again.
            CuentasLista.ItemSelected += (sender, e) =>
            {
                ((ListView)sender).SelectedItem = null;
            };

        }
        async void VerDetalleTapped(object sender, ItemTappedEventArgs e)
        {
            // Tapped items of any other type are ignored.
            if (e.Item is ReporteCCCuentaDTO item)
            {
                await viewModel.VerDetalleAsync(item);
            }
        }

        protected override async void OnAppearing()
        {
            base.OnAppearing();
            // Runs on every appearance, including a return from an account's detail.
            await viewModel.RefreshTokenAsync();
        }
    }
}
