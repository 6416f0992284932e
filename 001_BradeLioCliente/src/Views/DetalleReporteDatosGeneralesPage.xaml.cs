/*
 * Displays a credit report's general details: the constructor takes the view model built by the
 * XAML binding context and hands it the report and its details record, and each time the page
 * appears it asks that view model to refresh the session token.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using BradeLio.Cliente.Models.Objetos;
using BradeLio.Cliente.Resources;
using BradeLio.Cliente.ViewModels;

// ReSharper disable RedundantBaseQualifier

namespace BradeLio.Cliente.Views
{
    /// <summary>
    /// Pantalla que muestra el detalle del reporte
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DetalleReporteDatosGeneralesPage : ContentPage
    {
        /// <summary>
        /// ViewModel que contiene la lógica de negocio.
        /// </summary>
        private readonly DetalleReporteDatosGeneralesViewModel viewModel;

        /// <summary>
        /// Inicializa una nueva instancia de la pantalla del detalle del reporte.
        /// </summary>
        public DetalleReporteDatosGeneralesPage(ReporteCreditoDTO reporte, ReporteCCNombreDTO reporteDatosGenerales)
        {
            InitializeComponent();
            // The XAML sets BindingContext from the Locator resource inside InitializeComponent,
            // so this cast must follow that call or the next assignments would fail.
            viewModel = (DetalleReporteDatosGeneralesViewModel)BindingContext;
            viewModel.Reporte = reporte;
            viewModel.ReporteDatosGenerales = reporteDatosGenerales;
        }

        /// <inheritdoc />
        protected override async void OnAppearing()
        {
            base.OnAppearing();
            // Runs on every appearance, not only the first.
            await viewModel.RefreshTokenAsync();
        }
    }
}
