/*
 * Shows a page for reporting an item: the XAML-created view model is filled with the chosen item's
 * identifiers and flags, the report reasons are loaded and each reason gets its own child view.
 * Each appearance subscribes the view model and refreshes its token, and each disappearance
 * unsubscribes and cancels its tasks.
 */
using BradeLio.Cliente.Models.Objetos;
using BradeLio.Cliente.ViewModels;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BradeLio.Cliente.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ReportarIdentificacionPage : ContentPage
    {
        private readonly ReportarIdentificacionViewModel viewModel;
        public ReportarIdentificacionPage(ContenidoCarteraDTO identificacion, bool esCartera, bool reporteDesdeCartera)
        {
            InitializeComponent();
            // The view model comes from the XAML BindingContext, so this cast works only after
            // InitializeComponent.
            viewModel = (ReportarIdentificacionViewModel)BindingContext;
            viewModel.Descripcion = string.Empty;
            viewModel.EsCartera = esCartera;
            viewModel.ReporteDesdeCartera = reporteDesdeCartera;
            viewModel.EsValido = false;
            viewModel.Identificacion = identificacion;
            viewModel.Reporte.GuidClienteIdentificacion = identificacion.GuidClienteIdentificacion;
            viewModel.Reporte.GuidClienteTarjeta = identificacion.GuidClienteTarjeta;
            // Reasons must be loaded first, because CargarListaMotivosReporte reads
            // ListaMotivosReporte.
            viewModel.ObtenerMotivosReporte();
            CargarListaMotivosReporte();
        }
        private void CargarListaMotivosReporte()
        {
            // Clearing first keeps repeated calls from duplicating rows.
            MotivosReporteStackLayout.Children.Clear();
            foreach (var motivo in viewModel.ListaMotivosReporte)
            {
                MotivosReporteStackLayout.Children.Add(new Controls.MotivoReporteIdentificacionView { BindingContext = motivo });
            }
        }
        void onClickEnviarReporte(object sender, System.EventArgs e)
        {
            viewModel.EnviarReporteRoboExtravioCommand.Execute(null);
        }
        protected override async void OnAppearing()
        {
            base.OnAppearing();
            viewModel.SubscribeMotivoReporte();
            await viewModel.RefreshTokenAsync();
        }
        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            // This balances the subscription made in OnAppearing.
            viewModel.UnsubscribeMotivoReporte();
            viewModel.CancelTasks();
        }
    }
}
