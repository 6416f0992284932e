/*
 * Shows a client's email accounts, using the view model that the XAML sets as binding context. On
 * appearing it reloads the list when the shared settings flag is set, then refreshes a token. On
 * disappearing it cancels the view model's pending tasks. Tapping a row opens it for editing, and
 * the delete gesture asks for confirmation first.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using BradeLio.Cliente.Helpers;
using BradeLio.Cliente.Resources;
using BradeLio.Cliente.ViewModels;
using BradeLio.Cliente.Models.Objetos;

namespace BradeLio.Cliente.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CuentasCorreoPage : ContentPage
    {
        readonly CuentasCorreoViewModel viewModel;

        public CuentasCorreoPage()
        {
            InitializeComponent();

            NavigationPage.SetBackButtonTitle(this, "Atrás");

            // A direct cast, so a binding context of another type throws here.
            this.viewModel = (CuentasCorreoViewModel)this.BindingContext;

            // Setting the flag makes the first OnAppearing load the accounts.
            Settings.SeModificoInformacionCliente = true;

            //ELIMINAR LA COLORACION DEL CELL
            CorreosLista.ItemSelected += (sender, e) => ((ListView)sender).SelectedItem = null;
        }

        #region OVERRIDE METHODS

        protected async override void OnAppearing()
        {
            base.OnAppearing();

            if (Settings.SeModificoInformacionCliente)
            {
                await viewModel.ObtenerCuentasCorreoAsync();
            }

            await viewModel.RefreshTokenAsync();
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            this.viewModel.CancelTasks();
        }

        #endregion

        #region EVENTOS

        private async void ListaItemTapped(object sender, ItemTappedEventArgs e)
        {
            if (e.Item is CorreoElectronicoDTO cuentaCorreo)
            {
                // Flags the same instance as being edited before it goes to the edit page.
                cuentaCorreo.Editar = true;
                await App.MasterDetail.Detail.Navigation.PushAsync(new AgregarCuentasCorreoPage(cuentaCorreo));
            }
        }

        private async void EliminarTapped(object sender, EventArgs e)
        {
            // The gesture's command parameter carries the row's account.
            if (((TappedEventArgs)e).Parameter is CorreoElectronicoDTO cuentaCorreo)
            {

                // Deletion runs only when the user picks OK.
                if (await App.NotificationService.MostrarPreguntaAsync(AppResources.TituloNotificacion, String.Format(AppResources.ConfirmacionEliminarCuentaCorreo, cuentaCorreo.DireccionCorreo), "OK", "CANCELAR"))
                {
                    await viewModel.EliminarCuentaAsync(cuentaCorreo);
                }
            }
        }

        #endregion
    }
}
