/*
 * Shows a client's plan detail. Each time the page appears it loads the client's services through
 * the view model and rebuilds two lists of service views, one for monitored services and one for
 * included services. While the page is visible it listens for a message from those views and shows
 * that service's detail. The view model comes from the XAML binding context.
 */
using BradeLio.Cliente.Controls;
using BradeLio.Cliente.Models.Objetos;
using BradeLio.Cliente.ViewModels;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using static BradeLio.Cliente.Resources.AppResources;

namespace BradeLio.Cliente.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DetallePlanPage : ContentPage
    {
        readonly DetallePlanViewModel viewModel;

        public DetallePlanPage()
        {
            InitializeComponent();
            // Reads the view model set up by the XAML, so this must follow InitializeComponent;
            // any other context type throws here.
            viewModel = (DetallePlanViewModel)BindingContext;
            viewModel.DetalleVisible = false;
            
            // The task is not awaited, so the constructor returns before the client information
            // arrives.
            viewModel.ObtenerInformacionClienteAsync().ConfigureAwait(false);
        }

        protected override async void OnAppearing()
        {
            base.OnAppearing();
            // Paired with the unsubscribe in OnDisappearing, so only one handler is active each
            // time the page is shown.
            MessagingCenter.Subscribe<InicioServiciosView, DetalleServiciosDTO>(this, TipoMessagingCenterVerDetalleServicio, (sender, arg) =>
            {
                viewModel.VerDetalle(arg);
            });

            viewModel.DetalleVisible = false;
            await viewModel.ObtenerDetalleServiciosClienteAsync();
            // Runs after the load completes, so the lists show the freshly fetched details.
            CargarServicios();

            await viewModel.RefreshTokenAsync();
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            MessagingCenter.Unsubscribe<InicioServiciosView, DetalleServiciosDTO>(this, TipoMessagingCenterVerDetalleServicio);
            viewModel.CancelTasks();
        }

        void CargarServicios()
        {
            // Clearing first stops service views from duplicating when the page reappears.
            MonitoreandoStackLayout.Children.Clear();
            IncluyeStackLayout.Children.Clear();
            // A null list is skipped and its section stays empty.
            if (viewModel.DetalleServiciosCliente.ServiciosMonitoreados != null)
            {
                foreach (var servicio in viewModel.DetalleServiciosCliente.ServiciosMonitoreados)
                {
                    MonitoreandoStackLayout.Children.Add(new InicioServiciosView() { BindingContext = servicio });
                }
            }
            if (viewModel.DetalleServiciosCliente.ServiciosIncluidos != null)
            {
                foreach (var servicio in viewModel.DetalleServiciosCliente.ServiciosIncluidos)
                {
                    IncluyeStackLayout.Children.Add(new InicioServiciosView() { BindingContext = servicio });
                }
            }
        }
    }
}
