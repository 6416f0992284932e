/*
 * Code-behind for a page that takes its SiniestrosViewModel from the XAML BindingContext, selects
 * the first tab, starts loading claims without waiting, and pairs tap subscription with
 * unsubscription and task cancellation as the page appears and disappears.
 */
using BradeLio.Cliente.ViewModels;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BradeLio.Cliente.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SiniestrosPage : ContentPage
    {
		private readonly SiniestrosViewModel viewModel;

        public SiniestrosPage()
        {
            InitializeComponent();
			// Must follow InitializeComponent, which sets the BindingContext this cast reads.
			viewModel = (SiniestrosViewModel)BindingContext;

			// Inicializar la vista en la pestaña 1
			viewModel.ListaPestanias.Where(x => x.Seleccionada).FirstOrDefault().Seleccionada = false;
			viewModel.ListaPestanias.FirstOrDefault().Seleccionada = true;

			_ = viewModel.ObtenerSiniestrosAsync().ConfigureAwait(false);

			// Asignar la lista de pestañas
			Pestanias.BindingContext = viewModel.ListaPestanias;

			// Clearing the selection fires ItemSelected again with null, which just sets null
			// again.
			ListaSiniestrosVigentes.ItemSelected += (sender, e) => ListaSiniestrosVigentes.SelectedItem = null;
			ListaSiniestrosCerrados.ItemSelected += (sender, e) => ListaSiniestrosCerrados.SelectedItem = null;
		}

		protected async override void OnAppearing()
		{
			base.OnAppearing();
			viewModel.SubscribeSiniestroTap();
			await viewModel.RefreshTokenAsync();
		}

		protected override void OnDisappearing()
		{
			base.OnDisappearing();
			viewModel.UnsubscribeSiniestroTap();
			// Runs after unsubscribing, so no new taps start work.
			viewModel.CancelTasks();
		}
	}
}
