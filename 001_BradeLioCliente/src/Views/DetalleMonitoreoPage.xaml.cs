/*
 * Shows the detail page for one credit alert, backed by the view model that the XAML sets as its
 * binding context. The constructor loads the alert, hides recommendations, clears the verified
 * email list and loads sliders. Each time the page appears, it loads email accounts if the list is
 * empty and refreshes the token. It cancels view model tasks when it disappears.
 */
using System;
using System.Linq;
using BradeLio.Cliente.Controls;
using BradeLio.Cliente.Models.Enumerators;
using BradeLio.Cliente.Models.Objetos;
using BradeLio.Cliente.Resources;
using BradeLio.Cliente.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BradeLio.Cliente.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DetalleMonitoreoPage : ContentPage
    {
        private readonly DetalleMonitoreoViewModel viewModel;

        public DetalleMonitoreoPage(AlertaCreditoDTO alerta)
        {
            InitializeComponent();

            // The cast relies on InitializeComponent having set the BindingContext, so it must
            // come after that call.
            viewModel = (DetalleMonitoreoViewModel)BindingContext;
            viewModel.Alerta = alerta;
            viewModel.MostrarRecomendaciones = false;
            // An empty list makes the first OnAppearing load the accounts.
            viewModel.ListaCorreosVerificados.Clear();

            viewModel.ObtenerSliders();
        }

        protected override async void OnAppearing()
        {
            base.OnAppearing();

            // Skipped on later appearances, so the account views are not added twice.
            if (!viewModel.ListaCorreosVerificados.Any())
            {
                await viewModel.ObtenerCuentasCorreoAsync();

                foreach (var cuenta in viewModel.ListaCorreosVerificados)
                {
                    CorreosStackLayout.Children.Add(new CuentaVerificadaView {BindingContext =  cuenta});
                }
            }

            await viewModel.RefreshTokenAsync();
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();

            viewModel.CancelTasks();
        }

        private async void OnReportarClick(object sender, EventArgs e)
        {
            await viewModel.ReportarAlertaAsync();
        }
    }
}
