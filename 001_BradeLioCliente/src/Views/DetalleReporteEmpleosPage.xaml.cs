/*
 * Shows a credit report's employment entries: the constructor numbers them from one and loads them
 * into the view model created by the XAML, and each appearance refreshes a token.
 */
using System;
using System.Collections.Generic;
using Xamarin.Forms;
using BradeLio.Cliente.Models.Objetos;
using BradeLio.Cliente.ViewModels;
using Xamarin.Forms.Xaml;

namespace BradeLio.Cliente.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DetalleReporteEmpleosPage : ContentPage
    {
        DetalleReporteEmpleosViewModel viewModel;
        public DetalleReporteEmpleosPage(ReporteCreditoDTO reporte, List<ReporteCCEmpleoDTO> reporteEmpleos)
        {
            InitializeComponent();
            // Needs InitializeComponent first, since the XAML sets BindingContext.
            viewModel = (DetalleReporteEmpleosViewModel)BindingContext;
            viewModel.Reporte = reporte;
            for (int i = 0; i < reporteEmpleos.Count; i++)
            {
                // One-based, so three entries get 1, 2, 3.
                reporteEmpleos[i].Index = i + 1;
            }
            viewModel.ListaEmpleos.ClearAndAddRange(reporteEmpleos);
            ListaEmpleos.ItemSelected += (sender, e) => {
                // Clearing the selection lets the same row be selected again.
                ListaEmpleos.SelectedItem = null;
            };
        }

        protected override async void OnAppearing()
        {
            base.OnAppearing();

            // Runs on each appearance, not only the first.
            await viewModel.RefreshTokenAsync();
        }
    }
}
