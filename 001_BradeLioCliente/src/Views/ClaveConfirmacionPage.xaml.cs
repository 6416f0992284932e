/*
 * Collects a confirmation code and a new password on a Xamarin.Forms page whose view model comes
 * from its binding context. The constructor clears all three fields, and each Entry's completion
 * moves focus to the next one. The button starts verification unless the view model is busy, and
 * leaving the page cancels its pending tasks.
 */
using BradeLio.Cliente.Controls;
using BradeLio.Cliente.Resources;
using BradeLio.Cliente.ViewModels;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
namespace BradeLio.Cliente.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ClaveConfirmacionPage : ContentPage
    {
        readonly ClaveConfirmacionViewModel viewModel;

        public ClaveConfirmacionPage()
        {
            InitializeComponent();
            NavigationPage.SetBackButtonTitle(this, "Atrás");
            // The cast throws if the binding context is not this view model type.
            viewModel = (ClaveConfirmacionViewModel)BindingContext;
            viewModel.ClaveConfirmacion = null;
            viewModel.Contrasenia = null;
            viewModel.ConfirmarContrasenia = null;
        }
        protected override void OnDisappearing() 
        {
            base.OnDisappearing(); 
            viewModel.CancelTasks(); 
        }

        private async void ConfirmarButtonClicked(object sender, EventArgs e)
        {
            // Ignores taps while a verification is running, so repeated taps don't overlap calls.
            if (viewModel.IsBusy)
                return;

            await viewModel.VerificarClaveConfirmacionAsync();
        }

        void ClaveConfirmacionEntryCompleted(object sender, EventArgs e)
        {
            ContraseniaEntry.Focus();
        }

        void ContraseniaEntryCompleted(object sender, EventArgs e)
        {
            ConfirmarContraseniaEntry.Focus();
        }
    }
}
