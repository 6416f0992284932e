/*
 * Sign-up step 2: the personal data of a new client, and the acceptance of the terms and the
 * privacy notice, which the page loads when it first shows and lays over the form on request.
 * CONTINUAR hands the client to the view model, which goes on to the card step.
 */
using System;
using BradeLio.Cliente.Models.Objetos;
using BradeLio.Cliente.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BradeLio.Cliente.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class RegistroDatosPersonalesPage : ContentPage
    {
        private readonly RegistroDatosPersonalesViewModel viewModel;

        public RegistroDatosPersonalesPage()
        {
            InitializeComponent();
            NavigationPage.SetBackButtonTitle(this, "Atrás");
            viewModel = (RegistroDatosPersonalesViewModel)BindingContext;
            viewModel.Cliente = new ClienteDTO();
            viewModel.TerminosAceptados = false;
            viewModel.MostrarTerminos = false;

            // The second name and surname are optional, so they start valid.
            SegundoNombreBehavior.IsValid = true;
            SegundoApellidoBehavior.IsValid = true;
        }

        protected override async void OnAppearing()
        {
            base.OnAppearing();
            if (viewModel.TerminosYCondiciones == null)
            {
                await viewModel.ConsultaTerminosActualesAsync();
            }
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            viewModel.CancelTasks();
        }

        private void TerminosTapped(object sender, EventArgs e)
        {
            viewModel.MostrarTerminos = true;
        }

        private void CerrarTerminosClicked(object sender, EventArgs e)
        {
            viewModel.MostrarTerminos = false;
        }

        private async void ContinuarClicked(object sender, EventArgs e)
        {
            await viewModel.RegistrarClienteAsync();
        }
    }
}
