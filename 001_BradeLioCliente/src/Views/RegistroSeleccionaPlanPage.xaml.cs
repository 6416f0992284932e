/*
 * Code-behind for choosing a plan during registration: it takes its view model from the binding
 * context, pairs subscribe and unsubscribe calls with the page appearing and disappearing, and
 * passes the control's current plan to the view model when the user confirms.
 */
using BradeLio.Cliente.ViewModels;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BradeLio.Cliente.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class RegistroSeleccionaPlanPage : ContentPage
    {
        private readonly RegistroSeleccionaPlanViewModel viewModel;
        public RegistroSeleccionaPlanPage()
        {
            InitializeComponent();
            NavigationPage.SetBackButtonTitle(this, "Atrás");
            // Must follow InitializeComponent, which loads the XAML; a context of any other type
            // throws InvalidCastException.
            viewModel = (RegistroSeleccionaPlanViewModel)BindingContext;
            viewModel.DetalleVisible = false;
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            viewModel.SubscribeVerDetallePlan();
            // The null-conditional call skips this when no action has been assigned.
            Controls.PlanesView.ActualizarPlanesAction?.Invoke(false, false);
        }
        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            viewModel.CancelTasks();
            viewModel.UnsubscribeVerDetallePlan();
        }

        private async void ConfirmarClicked(object sender, EventArgs e)
        {
            await viewModel.ConfirmarAsync(PlanesControl.PlanActual);
        }
    }
}
