/*
 * Shows a list of identification entries whose state lives in a view model supplied by the XAML
 * binding context. The constructor resets that view model and raises a settings flag so the first
 * appearance loads the list. Each appearance then refreshes a token, and leaving the page cancels
 * the view model's pending tasks.
 */
using BradeLio.Cliente.Controls;
using BradeLio.Cliente.Helpers;
using BradeLio.Cliente.ViewModels;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BradeLio.Cliente.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class IdentificacionesPage : ContentPage
    {
        readonly IdentificacionesViewModel viewModel;

        public IdentificacionesPage()
        {
            InitializeComponent();

            NavigationPage.SetBackButtonTitle(this, "Atrás");

            // The cast throws unless the XAML sets the binding context to this view model type.
            viewModel = (IdentificacionesViewModel)BindingContext;
            viewModel.ProcesoCompletado = false;
            viewModel.ListaIdentificaciones.Clear();

            IdentificacionesLista.ItemSelected += (sender, e) =>
            {
                ((ListView)sender).SelectedItem = null;
            };

            // Setting the flag makes the first appearance load the list.
            Settings.SeModificoTarjetaIdentificacion = true;
        }

        protected async override void OnAppearing()
        {
            base.OnAppearing();

            viewModel.MostrarOpciones = false;

            // When the flag is false, the existing list is kept.
            if (Settings.SeModificoTarjetaIdentificacion)
            {
                await viewModel.ObtenerIndetificacionesAsync();
            }

            await viewModel.RefreshTokenAsync();
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();

            viewModel.CancelTasks();
        }

        private async void IdentificacionesListaItemTapped(object sender, ItemTappedEventArgs e)
        {
            // Tapped items of any other type are ignored.
            if (e.Item is Models.Objetos.ContenidoCarteraDTO contenidoCartera)
            {
                await viewModel.DetalleIdentificacionAsync(contenidoCartera);
            }
        }

        private void AgregarClicked(object sender, EventArgs e)
        {
            viewModel.MostrarOpciones = !viewModel.MostrarOpciones;

            // The 300 ms fade is not awaited, so a quick second tap starts the opposite fade.
            Opciones.FadeTo(viewModel.MostrarOpciones ? 1 : 0, 300, Easing.SpringIn);
        }
    }
}
