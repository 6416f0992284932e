/*
 * Menu page code-behind that takes its view model from the XAML binding context, starts loading
 * the menu options, and passes each tapped option's Id to the view model, using IsBusy to ignore
 * taps while one is still being handled.
 */
using System;
using BradeLio.Cliente.Models.Objetos;
using BradeLio.Cliente.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BradeLio.Cliente.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MenuPage : ContentPage
    {
        readonly MenuViewModel viewModel;

        public MenuPage()
        {
            InitializeComponent();

            viewModel = (MenuViewModel)BindingContext;
            // Not awaited, so the constructor returns while the options are still loading.
            viewModel.ObtenerOpcionesMenuAsync().ConfigureAwait(false);

            opcionesMenu.ItemSelected += (sender, e) => {
                ((ListView)sender).SelectedItem = null;
            };
        }

        async void OpcionesMenuItemTapped(object sender, ItemTappedEventArgs e)
        {
            if (!viewModel.IsBusy)
            {
                viewModel.IsBusy = true;

                // Items that are not OpcionMenuDTO are skipped, and IsBusy is still reset.
                if(e.Item is OpcionMenuDTO detalle) await viewModel.ItemTappedAsync(detalle.Id);
                
                viewModel.IsBusy = false;
            }
        }
    }
}
