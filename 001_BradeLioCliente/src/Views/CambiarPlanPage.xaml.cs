/*
 * Hands the current and desired plans to the view model that the XAML supplies as binding context,
 * refreshes a token each time the page appears, and cancels the view model's tasks when it
 * disappears.
 */
using System;
using BradeLio.Cliente.Models.Objetos;
using BradeLio.Cliente.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BradeLio.Cliente.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CambiarPlanPage : ContentPage
    {
        readonly CambiarPlanViewModel viewModel;

        public CambiarPlanPage(PlanDTO planActual, PlanDTO planDeseado)
        {
            InitializeComponent();

            // Must follow InitializeComponent, since the XAML is what sets BindingContext.
            viewModel = ((CambiarPlanViewModel)BindingContext);
            viewModel.PlanActual = planActual;
            viewModel.PlanDeseado = planDeseado;
        }

        protected override async void OnAppearing()
        {
            base.OnAppearing();

            await viewModel.RefreshTokenAsync();
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            // Stops pending view model work once the page leaves the screen.
            viewModel.CancelTasks();
        }
    }
}
