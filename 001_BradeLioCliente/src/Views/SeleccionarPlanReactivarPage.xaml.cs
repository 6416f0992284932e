/*
 * Page for choosing a plan to reactivate: it takes its view model from the binding context,
 * subscribes and reloads the plan list on each appearance, unsubscribes and cancels tasks on
 * leaving, and sends the control's current plan on confirm.
 */
using System;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using BradeLio.Cliente.ViewModels;
using BradeLio.Cliente.Controls;

namespace BradeLio.Cliente.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SeleccionarPlanReactivarPage : ContentPage
    {
        private readonly SeleccionarPlanReactivarViewModel viewModel;
        
        public SeleccionarPlanReactivarPage()
        {
            InitializeComponent();

            NavigationPage.SetBackButtonTitle(this, "Atrás");

            // InitializeComponent must run first so BindingContext is set; a null context here
            // makes the next line throw.
            viewModel = (SeleccionarPlanReactivarViewModel)BindingContext;
            viewModel.DetalleVisible = false;
        }

        protected override async void OnAppearing()
        {
            base.OnAppearing();
            viewModel.SubscribeVerDetallePlan();

            PlanesView.ActualizarPlanesAction?.Invoke(false, true);

            await viewModel.RefreshTokenAsync();
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            // Balances the subscription made in OnAppearing.
            viewModel.UnsubscribeVerDetallePlan();
            viewModel.CancelTasks();
        }

        private async void ConfirmarClicked(object sender, EventArgs e)
        {
            await viewModel.ConfirmarAsync(this.PlanesControl.PlanActual);
        }
    }
}
