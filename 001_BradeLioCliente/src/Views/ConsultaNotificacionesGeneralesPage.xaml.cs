/*
 * Drives a tabbed screen of notifications and credit alerts through a view model read from the
 * page's BindingContext. Toolbar state, a tab-tap message subscription and data reloads are tied
 * to the page lifecycle: OnAppearing adds and subscribes, and OnDisappearing removes and
 * unsubscribes. Reloads happen only when shared Settings flags have been raised. The filter button
 * exists only for tab 1, and its icon mirrors the view model's MostrarFiltro flag.
 */
using BradeLio.Cliente.Controls;
using BradeLio.Cliente.Helpers;
using BradeLio.Cliente.Models.Enumerators;
using BradeLio.Cliente.Models.Objetos;
using BradeLio.Cliente.Resources;
using BradeLio.Cliente.ViewModels;
using System;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BradeLio.Cliente.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ConsultaNotificacionesGeneralesPage : ContentPage
    {
        /// <summary>
        /// Assigned from BindingContext after InitializeComponent; the cast throws
        /// InvalidCastException if the context is another type.
        /// </summary>
        readonly ConsultaNotificacionesGeneralesViewModel viewModel;
        public Command FiltroAlertasCommand => new Command(() => FiltroAlertas());
        public ConsultaNotificacionesGeneralesPage(AlertasTabOpcion opcionPreseleccionada)
        {
            InitializeComponent();
            NavigationPage.SetBackButtonTitle(this, "Atrás");

            viewModel = (ConsultaNotificacionesGeneralesViewModel)BindingContext;
            viewModel.ObtenerPestanias();
            viewModel.ListaPestanias.FirstOrDefault(x => x.Id == (int)opcionPreseleccionada).Seleccionada = true;
            Pestanias.BindingContext = viewModel.ListaPestanias;

            Notificaciones.ItemSelected += (sender, e) => { Notificaciones.SelectedItem = null; };
            Alertas.ItemSelected += (sender, e) => { Alertas.SelectedItem = null; };
            Filtros.ItemSelected += (sender, e) => { Filtros.SelectedItem = null; };

            // Forces client information to load on the first appearance.
            Settings.SeModificoInformacionCliente = true;
        }

        #region [**************** Métodos *****************]
        async void AlertasItemTapped(object sender, ItemTappedEventArgs e)
        {
            if (e.Item is AlertaCreditoDTO alerta)
            {
                await viewModel.DetalleAlertaAsync(alerta);
            }
        }

        /// <summary>
        /// The event args are cast to TappedEventArgs to reach the notification's Guid. Deletion
        /// and the follow-up alert run only if the confirmation dialog returns true.
        /// </summary>
        async void EliminarTappedAsync(object sender, EventArgs e)
        {
            var respuesta = await App.NotificationService.MostrarPreguntaAsync(AppResources.TituloNotificacion, AppResources.ConfirmacionEliminarNotificacion, AppResources.ConfirmarMensaje, AppResources.CancelarMensaje);

            if (respuesta)
            {
                await viewModel.EliminarNotificacionAsync(Guid.Parse(((TappedEventArgs)e).Parameter.ToString()));
                await App.NotificationService.MostrarAlertaAsync(AppResources.TituloNotificacion, AppResources.NotificacionEliminada);
            }
        }

        /// <summary>
        /// Only toggles the option's flag; the alert list is not rebuilt until AplicarFiltros runs.
        /// </summary>
        private void FiltrosItemTapped(object sender, ItemTappedEventArgs e)
        {
            if (e.Item is OpcionFiltroDTO filtro)
            {
                filtro.Seleccionado = !filtro.Seleccionado;
            }
        }

        /// <summary>
        /// Rebuilds the alert list from the selected filter options, closes the panel and resets
        /// the first toolbar icon to the open-filter icon.
        /// </summary>
        private void AplicarFiltros(object sender, EventArgs e)
        {
            IsBusy = true;
            viewModel.ActualizarListaAlertas();
            viewModel.MostrarFiltro = false;
            ToolbarItems.FirstOrDefault().Icon = AppResources.NombreIconFiltroAbierto;
            IsBusy = false;
        }

        protected override async void OnAppearing()
        {
            base.OnAppearing();
            if (Pestanias.OpcionSeleccionada == 1)
            {
                Device.BeginInvokeOnMainThread(() => ToolbarItems.Add(new ToolbarItem { Icon = AppResources.NombreIconFiltroAbierto, Command = FiltroAlertasCommand }));
            }
            // This runs before the awaited loads below, so tab taps are handled while those loads
            // are still running.
            MessagingCenter.Subscribe<PestaniasView, int>(this, AppResources.TipoMessagingCenterPestaniasTapped, (sender, arg) => CambiarOpcionSeleccionadaTapped(arg));

            if (Settings.SeModificoInformacionCliente)
            {
                await viewModel.ObtenerInformacionClienteAsync();
                Settings.SeModificoInformacionCliente = false;
            }

            // Alerts and notifications are refetched only after the flag is raised, and the flag
            // is reset afterwards.
            if (Settings.SeReportoSiniestro)
            {
                await viewModel.ObtenerAlertasNotificacionesUsuarioAsync();
                Settings.SeReportoSiniestro = false;
            }

            // Runs on every appearance, after any reloads.
            await viewModel.RefreshTokenAsync();
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();

            if (ToolbarItems.Any())
            {
                Device.BeginInvokeOnMainThread(() => ToolbarItems.RemoveAt(0));
            }

            viewModel.MostrarFiltro = false;
            MessagingCenter.Unsubscribe<PestaniasView, int>(this, AppResources.TipoMessagingCenterPestaniasTapped);
            // This also forces the panel closed, so it starts hidden on the next appearance.
            viewModel.CancelTasks();
        }

        /// <summary>
        /// Tab 1 gains the filter button if none exists. Other tabs lose it only while the panel is
        /// closed.
        /// </summary>
        private void CambiarOpcionSeleccionadaTapped(int opcionTab)
        {
            if (opcionTab == 1)
            {
                if (ToolbarItems.Count() <= 0)
                {
                    Device.BeginInvokeOnMainThread(() => ToolbarItems.Add(new ToolbarItem { Icon = AppResources.NombreIconFiltroAbierto, Command = FiltroAlertasCommand }));
                }
            }
            else
            {
                if (ToolbarItems.Count() > 0 && !viewModel.MostrarFiltro)
                {
                    Device.BeginInvokeOnMainThread(() => ToolbarItems.RemoveAt(0));
                }
            }
        }

        /// <summary>
        /// Toggling twice restores both the flag and the icon; the icon is touched only when a
        /// toolbar item exists.
        /// </summary>
        private void FiltroAlertas()
        {
            viewModel.MostrarFiltro = !viewModel.MostrarFiltro;
            if (viewModel.MostrarFiltro && ToolbarItems.Count() > 0)
            {
                ToolbarItems.FirstOrDefault().Icon = AppResources.NombreIconFiltroCerrado;
            }
            else if (!viewModel.MostrarFiltro && ToolbarItems.Count() > 0)
            {
                ToolbarItems.FirstOrDefault().Icon = AppResources.NombreIconFiltroAbierto;
            }
        }
        #endregion
    }
}
