/*
 * Code-behind for a credit report page. On construction it resets the view model's flags and
 * publishes its chart redraw through a static action, which always points at the most recently
 * built page. On appearing, it reloads client data and redraws the chart only when a settings flag
 * says client information changed. List taps and the confirm button are forwarded to the view
 * model, and its tasks are cancelled when the page disappears.
 */
using System;
using BradeLio.Cliente.Controls;
using BradeLio.Cliente.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BradeLio.Cliente.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ReporteCreditoPage
    {
        readonly ReporteCreditoViewModel viewModel;
        const int ALTURA_REPORTE_CERO = 70;
        const int ALTURA_REPORTE = 200;

        public static Action CrearGraficaAction { get; set; }

        public ReporteCreditoPage()
        {
            InitializeComponent();
            NavigationPage.SetBackButtonTitle(this, "Atrás");

            // The view model comes from the BindingContext set in XAML, so InitializeComponent
            // must run first; the cast throws if the context has another type.
            viewModel = (ReporteCreditoViewModel)BindingContext;
            viewModel.UrlGrafica = string.Empty;
            viewModel.PerfilCompletado = false;
            viewModel.ReporteGenerado = false;
            viewModel.ProcesoCompletado = false;
            viewModel.GenerarReporteVisible = false;
            viewModel.IngresarClaveVisible = false;
            viewModel.TextoConfirma = null;
            // Setting this flag makes the first OnAppearing load client data and draw the chart.
            Helpers.Settings.SeModificoInformacionCliente = true;

            // Clearing the selection lets the same row be tapped again.
            OpcionReporteLista.ItemSelected += (sender, e) =>
            {
                ((ListView)sender).SelectedItem = null;
            };
            Pestanias.BindingContext = viewModel.ListaPestanias;

            CrearGraficaAction = CreaGrafica;
        }

        protected async override void OnAppearing()
        {
            base.OnAppearing();

            if (Helpers.Settings.SeModificoInformacionCliente)
            {
                await viewModel.ObtenerInformacionClienteAsync();
                // Drawn after loading so UrlGrafica and the score come from fresh data.
                CreaGrafica();
            }

            await viewModel.RefreshTokenAsync();
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            viewModel.CancelTasks();
        }

        async void ListaItemTapped(object sender, ItemTappedEventArgs e)
        {
            if (e.Item is Models.Objetos.OpcionMenuDTO model)
            {
                await viewModel.OpcionSeleccionadaTapAsync(model.Id);
            }
        }

        async void ConfirmarClicked(object sender, EventArgs e)
        {
            await viewModel.SolicitaReporteCreditoConNipAsync();
        }

        async void CreaGrafica()
        {
            // A score of 0 gets height 70; any other score gets 200.
            int altura = viewModel.Reporte.Score == 0 ? ALTURA_REPORTE_CERO : ALTURA_REPORTE;
            var grafica = new PersonalizadoWebView()
            {
                Source = viewModel.UrlGrafica,
                HeightRequest = altura
            };

            await System.Threading.Tasks.Task.Delay(500);
            // Clearing first keeps a single chart in cell (0,0) across repeated calls.
            GraficaGrid.Children.Clear();
            GraficaGrid.Children.Add(grafica, 0, 0);
        }
    }
}
