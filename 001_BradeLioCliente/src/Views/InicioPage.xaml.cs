/*
 * Code-behind for the home page. The constructor takes the view model that the XAML set as
 * BindingContext and seeds it with empty objects and access flags read from stored settings. Each
 * time the page appears, it sets a greeting by hour, refreshes the menu and loads service details
 * if the service is current, then refreshes the token.
 */
using System;
using BradeLio.Cliente.Models.Enumerators;
using BradeLio.Cliente.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BradeLio.Cliente.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class InicioPage : ContentPage
    {
        InicioViewModel viewModel;
        const int HORA_MEDIO_DIA = 12;
        const int HORA_TARDE = 19;
        const string SALUDO_DIA = "Buen día";
        const string SALUDO_TARDE = "Buenas tardes";
        const string SALUDO_NOCHE = "Buenas noches";

        public InicioPage()
        {
            InitializeComponent();

            NavigationPage.SetTitleIcon(this, "icon_toolbar.png");
            NavigationPage.SetBackButtonTitle(this, "Atrás");

            // The cast needs InitializeComponent to have set BindingContext to an InicioViewModel,
            // or it throws.
            viewModel = (InicioViewModel)BindingContext;
            viewModel.DetalleServiciosCliente = new Models.Objetos.ServiciosIncluidosDTO();
            viewModel.ContadoresHome = new Models.Objetos.ContadoresHomeDTO();
            viewModel.Reporte = new Models.Objetos.ReporteCreditoDTO();
            // Only the stored module text is upper-cased before the Contains checks.
            viewModel.AccesoMiCartera = Helpers.Settings.ModuloSistemas.ToUpper().Contains(ModulosSistemasPlanes.GuidIdentificaciones)
                                        || Helpers.Settings.ModuloSistemas.ToUpper().Contains(ModulosSistemasPlanes.GuidTarjetas);
            viewModel.AccesoReporte = Helpers.Settings.ModuloSistemas.ToUpper().Contains(ModulosSistemasPlanes.GuidReporteCredito);
            viewModel.ServiciosPlanCliente = string.Empty;
            viewModel.ServiciosCompletos = false;
            viewModel.EstadoServicio = (ServicioEstados)Helpers.Settings.EstadoServicio;
        }

        protected async override void OnAppearing()
        {
            base.OnAppearing();

            // Hour 9 gives SALUDO_DIA, hour 15 gives SALUDO_TARDE, and hour 20 gives SALUDO_NOCHE.
            viewModel.Saludo = (DateTime.Now.Hour >= HORA_MEDIO_DIA) ?
                               (DateTime.Now.Hour >= HORA_MEDIO_DIA && DateTime.Now.Hour < HORA_TARDE) ?
                                SALUDO_TARDE
                                : SALUDO_NOCHE
                               : SALUDO_DIA;

            ViewModels.MenuViewModel.ActualizarMenu?.Invoke();

            // The token refresh below runs in every case, after any detail load.
            if (viewModel.EstadoServicio == ServicioEstados.Vigente)
                await viewModel.ObtenerDetalleServiciosClienteAsync();

            await viewModel.RefreshTokenAsync();
        }
    }
}
