/*
 * Shows a credit report with its summary accounts: the constructor takes the view model from the
 * XAML-set BindingContext, loads the report and list into it, and clears list selection; each
 * appearance refreshes a token.
 */
using BradeLio.Cliente.Models.Objetos;
using BradeLio.Cliente.ViewModels;
using System;
using System.Collections.Generic;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BradeLio.Cliente.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DetalleReporteResumenPage : ContentPage
    {
        private readonly DetalleReporteResumenViewModel viewModel;

        public DetalleReporteResumenPage(ReporteCreditoDTO reporte, List<ReporteCCCuentaDTO> listaResumen)
        {
            InitializeComponent();
            // InitializeComponent must run first so the XAML-assigned view model exists.
            viewModel = BindingContext as DetalleReporteResumenViewModel;
            viewModel.Reporte = reporte;
            viewModel.ListaResumen.ClearAndAddRange(listaResumen);
            ResumenesLista.ItemSelected += (sender, e) =>
            {
                (sender as ListView).SelectedItem = null;
            };
        }

        protected override async void OnAppearing()
        {
            base.OnAppearing();
            await viewModel.RefreshTokenAsync();
        }
    }
}
