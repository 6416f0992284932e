using System;
using BradeLio.Cliente.Models.Objetos;
using BradeLio.Cliente.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BradeLio.Cliente.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DetalleReporteSaludPage : ContentPage
    {
        /// <summary>
        /// Assigned only from the BindingContext that the XAML sets up, so it is usable only after
        /// InitializeComponent has run.
        /// </summary>
        private readonly DetalleReporteSaludViewModel viewModel;
        public DetalleReporteSaludPage(ReporteCreditoDTO reporte,
                                       System.Collections.Generic.List<ReporteCCCuentaDTO> listaResumen)
        {
            InitializeComponent();
            NavigationPage.SetBackButtonTitle(this, "Atrás");
            // Must stay after InitializeComponent because the XAML supplies the BindingContext;
            // the cast throws if the context holds another type.
            viewModel = (DetalleReporteSaludViewModel)BindingContext;
			viewModel.Reporte = reporte;
			viewModel.ListaCuentas.ClearAndAddRange(listaResumen);
            // The tab control binds to its own object from ObtenerPestanias rather than inheriting
            // the page's view model.
            Pestanias.BindingContext = viewModel.ObtenerPestanias();
            // Clearing the selection right away keeps rows from staying highlighted and lets the
            // same row be selected again.
            ResumenLista.ItemSelected += delegate(object sender, SelectedItemChangedEventArgs e)
            {
                ((ListView)sender).SelectedItem = null;
            };
            CuentaLista.ItemSelected += delegate(object sender, SelectedItemChangedEventArgs e)
            {
                ((ListView)sender).SelectedItem = null;
            };
		}

        protected override async void OnAppearing()
        {
            base.OnAppearing();
            // Runs on every appearance, including returns from pushed pages, not just the first
            // display.
            await viewModel.RefreshTokenAsync();
        }

        async void VerDetalleTapped(object sender, ItemTappedEventArgs e)
        {
            // The pattern match ignores taps on null or non-account items.
            if (e.Item is ReporteCCCuentaDTO cuenta)
            {
                await viewModel.VerDetalleAsync(cuenta);
            }
        }
    }
}
