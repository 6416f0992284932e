/*
 * Shows the detail of one claim report: the constructor takes the view model that the XAML sets as
 * BindingContext and gives it the report Guid. Each time the page appears it loads the detail,
 * binds it and refreshes the token. Leaving the page cancels the view model's tasks.
 */
using BradeLio.Cliente.ViewModels;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BradeLio.Cliente.Views
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DetalleSiniestroPage : ContentPage
	{
        readonly DetalleSiniestroViewModel viewModel;

        public DetalleSiniestroPage(Guid guidReporteSiniestro)
        {
            InitializeComponent();

            // The cast only works after InitializeComponent has set the BindingContext.
            viewModel = (DetalleSiniestroViewModel)BindingContext;
            viewModel.ProcesoCompletado = false;
            viewModel.Siniestro.GuidReportSiniestro = guidReporteSiniestro;
            // Clears the selection so comment rows don't stay highlighted.
            Comentarios.ItemSelected += (sender, e) => {
                Comentarios.SelectedItem = null;
            };
        }

        protected override async void OnAppearing()
        {
            base.OnAppearing();
            await viewModel.ObtenerDetalleSiniestroAsync();
            // Binds only after loading finishes, so the view shows the loaded detail.
            Siniestro.BindingContext = viewModel.Siniestro;
            await viewModel.RefreshTokenAsync();
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            viewModel.CancelTasks();
        }
    }
}
