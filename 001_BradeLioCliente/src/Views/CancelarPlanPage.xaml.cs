/*
 * Lets the user pick a cancellation reason, type a detail and cancel a plan, passing all work to
 * the view model that the XAML sets as binding context. The constructor clears the detail and
 * validity, ties the entry's text to validity, and builds one reason view per item. Appearing
 * subscribes and refreshes the token; disappearing clears the selection, unsubscribes and cancels
 * tasks.
 */
using System;
using BradeLio.Cliente.Behaviors;
using BradeLio.Cliente.Controls;
using BradeLio.Cliente.Models.Objetos;
using BradeLio.Cliente.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BradeLio.Cliente.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CancelarPlanPage : ContentPage
    {
        private readonly CancelarPlanViewModel viewModel;

        public CancelarPlanPage()
        {
            InitializeComponent();
            // InitializeComponent must run first, since it creates the BindingContext this cast
            // reads.
            viewModel = (CancelarPlanViewModel) BindingContext;
            viewModel.DetalleMotivo = null;
            viewModel.EsValido = false;
            DetalleMotivoEntry.TextChanged += DetalleMotivoEntryTextChanged;

            viewModel.ObtenerMotivosCancelacion();
            CargarListaMotivosCancelacion();
        }

        private void DetalleMotivoEntryTextChanged(object sender, TextChangedEventArgs e)
        {
            // Any non-empty text, even spaces, marks the form valid.
            viewModel.EsValido = !string.IsNullOrEmpty(DetalleMotivoEntry.Text);
        }

        protected override async void OnAppearing()
        {
            base.OnAppearing();
            viewModel.SubscribeMotivoCancelacion();
            await viewModel.RefreshTokenAsync();
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            viewModel.OpcionSeleccionada = new MotivoCancelacionDTO();
            viewModel.UnsubscribeMotivoCancelacion();
            viewModel.CancelTasks();
        }

        private void ListaItemTapped(object sender, ItemTappedEventArgs e)
        {
            // A tapped item of another type becomes null and is passed on.
            var motivo = e.Item as MotivoCancelacionDTO;
            viewModel.AsignarMotivoCancelacion(motivo);
        }

        private async void CancelarPlanClicked(object sender, EventArgs e)
        {
            await viewModel.CancelarPlanAsync();
        }

        private void CargarListaMotivosCancelacion()
        {
            // Clearing first keeps a repeated call from duplicating the rows.
            MotivosCancelacionStackLayout.Children.Clear();
            foreach (var motivoCancelacion in viewModel.ListaMotivosCancelacion)
                MotivosCancelacionStackLayout.Children.Add(new MotivoCancelacionPlanView {BindingContext = motivoCancelacion});
        }
    }
}
