/*
 * Code-behind for a plan-selection page: it takes its view model from the XAML binding context,
 * subscribes to detail events and refreshes plans and token while shown, unsubscribes and cancels
 * tasks when hidden, and forwards the confirm tap with current and desired plans.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BradeLio.Cliente.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PlanesServicioPage : ContentPage
    {
        private readonly ViewModels.PlanesServicioViewModel viewModel;

        public PlanesServicioPage()
        {
            InitializeComponent();

            NavigationPage.SetBackButtonTitle(this, "Atrás");
            // The cast comes after InitializeComponent, since the binding context is only in place
            // once the XAML has loaded.
            viewModel = (ViewModels.PlanesServicioViewModel) BindingContext;
            viewModel.DetalleVisible = false;
        }

        protected override async void OnAppearing()
        {
            base.OnAppearing();
            viewModel.SubscribeVerDetallePlan();

            // ActualizarPlanesAction is a static hook that may be unset, and the null-conditional
            // call skips it then.
            Controls.PlanesView.ActualizarPlanesAction?.Invoke(true, false);

            await viewModel.RefreshTokenAsync();
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();

            viewModel.UnsubscribeVerDetallePlan();
            viewModel.CancelTasks();
        }

        private async void ConfirmarClicked(object sender, EventArgs e)
        {
            await viewModel.IrCambiarPlanAsync(PlanesControl.PlanActual, PlanesControl.PlanDeseado);
        }
    }
}
