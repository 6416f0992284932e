/*
 * Page for reporting an incident or alert: it takes its view model from the XAML binding context,
 * seeds it with the report id, type and reason, sends through the view model's command, and
 * refreshes the token on appearing and cancels view model tasks on disappearing.
 */
using BradeLio.Cliente.Resources;
using BradeLio.Cliente.ViewModels;
using System;
using BradeLio.Cliente.Models.Enumerators;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BradeLio.Cliente.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ReportarIncidentePage : ContentPage
    {
        ReportarIncidenteViewModel viewModel;

        public ReportarIncidentePage(Guid guidReporte, TipoAlertaReporte tipoAlertaReporte, string motivo)
        {
            InitializeComponent();

            // The cast needs InitializeComponent to have set a ReportarIncidenteViewModel as
            // BindingContext, or it throws.
            viewModel = (ReportarIncidenteViewModel)BindingContext;

            Title = tipoAlertaReporte == TipoAlertaReporte.Reporte ? AppResources.TituloReportarIncidente : AppResources.TituloReporteAlertas;
            // Every slash becomes " o ", so "A/B" shows as "A o B"; a null motivo throws here.
            viewModel.Motivo = motivo.Replace("/", " o ");
            viewModel.Descripcion = string.Empty;
            viewModel.GuidReporte = guidReporte;
            viewModel.TipoAlertaReporte = tipoAlertaReporte;
            ErrorMensajeDescripcion.IsVisible = false;
        }

        void onClickEnviarReporte(object sender, EventArgs e)
        {
            viewModel.EnviarReporteSiniestroCommand.Execute(null);
        }

        protected async override void OnAppearing()
        {
            base.OnAppearing();
            // Runs each time the page appears, not only the first time.
            await viewModel.RefreshTokenAsync();
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            // Ends view model work when the page leaves the screen.
            viewModel.CancelTasks();
        }
    }
}
