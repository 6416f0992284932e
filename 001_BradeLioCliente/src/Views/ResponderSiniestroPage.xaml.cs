/*
 * A page that hands a received DTO to its view model, starts a clean editor with the error hidden,
 * forwards button clicks to a view-model command, refreshes a token whenever it appears and
 * cancels view-model tasks when it leaves.
 */
using BradeLio.Cliente.Resources;
using BradeLio.Cliente.ViewModels;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BradeLio.Cliente.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ResponderSiniestroPage : ContentPage
    {
        private readonly ResponderSiniestroViewModel viewModel;

        public ResponderSiniestroPage(Models.Objetos.DetalleSiniestroDTO siniestro)
        {
            InitializeComponent();

            // This must follow InitializeComponent, since the cast relies on the XAML having set
            // BindingContext to this view model type.
            this.viewModel = (ResponderSiniestroViewModel)this.BindingContext;
            this.viewModel.Siniestro = siniestro;

            this.MensajeEditor.Text = string.Empty;
            this.ErrorMensaje.IsVisible = false;
        }

        private void OnEnviarComentarioClick(object sender, EventArgs e)
        {
            this.viewModel.EnviarComentarioCommand.Execute(null);
        }

        protected override async void OnAppearing()
        {
            base.OnAppearing();
            // Runs on every appearance, not just the first.
            await this.viewModel.RefreshTokenAsync();
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            // Stops the view model's pending work once the page is no longer shown.
            this.viewModel.CancelTasks();
        }
    }
}
