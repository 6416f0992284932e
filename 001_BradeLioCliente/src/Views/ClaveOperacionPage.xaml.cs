/*
 * Shows the stored operation key masked to its last character, resets the view model to a locked
 * state on creation, refreshes the token each time the page appears and hands the modify button to
 * the view model.
 */
using BradeLio.Cliente.ViewModels;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using BradeLio.Cliente.Resources;
using BradeLio.Cliente.Helpers;

namespace BradeLio.Cliente.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ClaveOperacionPage : ContentPage
    {
        private readonly ClaveOperacionViewModel viewModel;
        public ClaveOperacionPage()
        {
            InitializeComponent();
            NavigationPage.SetBackButtonTitle(this, "Atrás");
            // The XAML must supply a ClaveOperacionViewModel here, or the assignments below fail.
            viewModel = BindingContext as ClaveOperacionViewModel;

            viewModel.Locked = true;
            viewModel.MostrarEntryContrasenia = false;
            viewModel.UnlockedBiometrics = false;
            viewModel.Contrasenia = null;

            // A stored key "1234" shows as "***4". The key must be non-empty.
            ClaveOperacionEntry.Text = "***" + Settings.ClaveOperacion.Substring(Settings.ClaveOperacion.Length - 1);
        }

        protected async override void OnAppearing()
        {
            base.OnAppearing();

            // This runs on every appearance, not only the first.
            await viewModel.RefreshTokenAsync();
        }
        async void ModificarClicked(object sender, System.EventArgs e)
        {
            await viewModel.ModificarAsync();
        }
    }
}
