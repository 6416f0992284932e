/*
 * Shows a credit report's performed queries: the constructor loads the report and query list into
 * the XAML-bound view model, and each appearance refreshes a token through it.
 */
using System;
using System.Collections.Generic;
using BradeLio.Cliente.ViewModels;
using BradeLio.Cliente.Models.Objetos;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BradeLio.Cliente.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DetalleReporteConsultasRealizadasPage : ContentPage
    {
        readonly DetalleReporteConsultasRealizadasViewModel viewModel;
        public DetalleReporteConsultasRealizadasPage(ReporteCreditoDTO reporte, List<ReporteCCConsultaEfectuadaDTO> reporteConsultas)
        {
            InitializeComponent();

            // Relies on InitializeComponent having already set BindingContext to this view model
            // type.
            viewModel = (DetalleReporteConsultasRealizadasViewModel)BindingContext;
            viewModel.Reporte = reporte;
            viewModel.ListaConsultas.ClearAndAddRange(reporteConsultas);

            ListaConsultas.ItemSelected += (sender, e) =>
            {
                // Clearing the selection right away keeps tapped rows from staying highlighted.
                ListaConsultas.SelectedItem = null;
            };
        }

        protected override async void OnAppearing()
        {
            base.OnAppearing();
            await viewModel.RefreshTokenAsync();
        }
    }
}
