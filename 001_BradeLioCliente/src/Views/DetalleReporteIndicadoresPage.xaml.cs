/*
 * Shows a credit report's indicators as two donut charts with percentage labels. The constructor
 * passes the report and indicator data to the view model that the XAML sets as binding context,
 * sums each pair of values into a total, and then builds both charts. Each label shows one slice's
 * share of its pair's total. Each time the page appears, it awaits the view model's token refresh.
 */
using Microcharts;
using BradeLio.Cliente.Models.Objetos;
using BradeLio.Cliente.Resources;
using BradeLio.Cliente.ViewModels;
using SkiaSharp;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Entry = Microcharts.Entry;

namespace BradeLio.Cliente.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DetalleReporteIndicadoresPage : ContentPage
    {
        private readonly DetalleReporteIndicadoresViewModel viewModel;
        private const string COLOR_VERDE_OSCURO = "#432355";
        private const string COLOR_VERDE_CLARO  = "#FF4022";

        public DetalleReporteIndicadoresPage(ReporteCreditoDTO reporte, DatosGraficasDTO indicadores)
        {
            InitializeComponent();
            // The view model comes from the binding context that the XAML creates, so this cast
            // only works after InitializeComponent has run.
            viewModel = (DetalleReporteIndicadoresViewModel)BindingContext;
            viewModel.Reporte = reporte;
            viewModel.Indicadores = indicadores;
            // Both totals must be set before CargaDatosCharts runs, because the percentage labels
            // divide by them.
            viewModel.TotalCredito = viewModel.Indicadores.TotalVigente + viewModel.Indicadores.TotalAtras;
            viewModel.TotalAnalisis = viewModel.Indicadores.MontoAprobado + viewModel.Indicadores.SaldoActual;

            CargaDatosCharts();
        }

        private void CargaDatosCharts()
        {
            // Labels are created first, and then the charts and percentages are filled in.
            viewModel.CreaEtiquetas();

            //Grafico de Credito
            Entry[] entriesCredito =
            {
                    new Entry(viewModel.Indicadores.TotalVigente)
                    {
                        Color = SKColor.Parse(COLOR_VERDE_OSCURO),
                    },
                    new Entry(viewModel.Indicadores.TotalAtras)
                    {
                        Color = SKColor.Parse(COLOR_VERDE_CLARO),
                    },
            };

            // Each percentage is the value divided by the pair's total, times 100, rounded to two
            // decimals. For example, 1 vigente and 2 atras give "33.33%" and "66.67%".
            TotalVigenteLabel.Text = $"{Math.Round(viewModel.Indicadores.TotalVigente / viewModel.TotalCredito * 100, 2)}%";
            TotalAtrasLabel.Text = $"{Math.Round(viewModel.Indicadores.TotalAtras / viewModel.TotalCredito * 100, 2)}%";

            CreditosChart.Chart = new DonutChart()
            {
                Entries = entriesCredito
            };

            //Grafico de Análisis
            Entry[] entriesAnalisis =
            {
                    new Entry(viewModel.Indicadores.MontoAprobado)
                    {
                        Color = SKColor.Parse(COLOR_VERDE_OSCURO),
                    },
                    new Entry(viewModel.Indicadores.SaldoActual)
                    {
                        Color = SKColor.Parse(COLOR_VERDE_CLARO),
                    },
            };

            // The analysis pair follows the same rule, using TotalAnalisis (MontoAprobado plus
            // SaldoActual) as the base.
            MontoAprobadoLabel.Text = $"{Math.Round(viewModel.Indicadores.MontoAprobado / viewModel.TotalAnalisis * 100, 2)}%";
            SaldoActualLabel.Text = $"{Math.Round(viewModel.Indicadores.SaldoActual / viewModel.TotalAnalisis * 100, 2)}%";

            AnalisisChart.Chart = new DonutChart()
            {
                Entries = entriesAnalisis
            };
        }

        protected override async void OnAppearing()
        {
            base.OnAppearing();
            // The refresh runs on every appearance, not only the first one.
            await viewModel.RefreshTokenAsync();
        }
    }
}
