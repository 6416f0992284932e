/*
 * Shows a credit report's detail page: the constructor hands the report to the view model that the
 * XAML sets as BindingContext, and taps and the report button are forwarded to that view model. A
 * settings flag set in the constructor makes OnAppearing load the detail once. Each appearance
 * refreshes the token, and leaving the page cancels the view model's tasks.
 */
using BradeLio.Cliente.Models.Objetos;
using BradeLio.Cliente.ViewModels;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BradeLio.Cliente.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DetalleReportePage : ContentPage
    {
        private readonly DetalleReporteViewModel viewModel;

        public DetalleReportePage(ReporteCreditoDTO reporte)
        {
            InitializeComponent();
            NavigationPage.SetBackButtonTitle(this, "Atrás");

            // The XAML sets BindingContext inside InitializeComponent, so this cast has to come
            // after that call.
            viewModel = (DetalleReporteViewModel)BindingContext;
            viewModel.Reporte = reporte;

            BloquesReporteLista.ItemSelected += (sender, e) =>
            {
                ((ListView)sender).SelectedItem = null;
            };

            Helpers.Settings.SeReportoSiniestro = true;
        }

        private async void ListaItemTapped(object sender, ItemTappedEventArgs e)
        {
            if (e.Item is OpcionMenuDTO itemMenu) 
                await viewModel.ItemTappedAsync(itemMenu.Id);
        }

        private void OnClickReportar(object sender, EventArgs e) 
            => viewModel.ReportarCommand.Execute(null);

        protected async override void OnAppearing()
        {
            base.OnAppearing();

            if (Helpers.Settings.SeReportoSiniestro)
            {
                await viewModel.ObtenerDetalleReporteAsync();
                // The flag is cleared after loading, so later appearances only refresh the token
                // unless something sets it again.
                Helpers.Settings.SeReportoSiniestro = false;
            }

            await viewModel.RefreshTokenAsync();
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            viewModel.CancelTasks();
        }
    }
}
