/*
 * Shows the detail of one credit alert. The constructor takes the view model from the XAML binding
 * context, gives it the alert and empty text, and starts loading extra detail for cyber-alarm
 * alerts. Each time the page appears the token is refreshed, and web view links are opened outside
 * the page.
 */
using System;
using BradeLio.Cliente.Models.Enumerators;
using BradeLio.Cliente.Models.Objetos;
using BradeLio.Cliente.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BradeLio.Cliente.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DetalleAlertaPage : ContentPage
    {
        private readonly DetalleAlertaViewModel viewModel;

        public DetalleAlertaPage(AlertaCreditoDTO alerta)
        {
            InitializeComponent();
            NavigationPage.SetBackButtonTitle(this, "Atrás");
            // The cast only works after InitializeComponent, once the XAML has set BindingContext
            // to a DetalleAlertaViewModel.
            viewModel = (DetalleAlertaViewModel)BindingContext;
            viewModel.Alerta = alerta;
            viewModel.DescripcionAlerta = string.Empty;
            viewModel.SolucionAlerta = string.Empty;

            DetalleWebView.Navigating += DetalleWebViewNavigating;


            if (viewModel.Alerta.GuidTipoAlertasCredito == TipoAlertas.CiberAlarmaAlertas)
            {
                // The load is not awaited, so the constructor returns before the detail arrives.
                viewModel.ObtenerDetalleCiberAlertaAsync().ConfigureAwait(false);
            }
        }

        private void OnReportarClick(object sender, EventArgs e)
        {
            viewModel.ReportarAlertaCommand.Execute(null);
        }

        protected override async void OnAppearing()
        {
            base.OnAppearing();
            await viewModel.RefreshTokenAsync();
        }

        private void DetalleWebViewNavigating(object sender, WebNavigatingEventArgs e)
        {
            // Also matches "https" links. Cancelling keeps the web view on its current content
            // while the device opens the link.
            if (e.Url.StartsWith("http"))
            {
                Device.OpenUri(new Uri(e.Url));
                e.Cancel = true;
            }
        }
    }
}
