/*
 * Code-behind that builds the XAML layout and opens the provisional password page on sign-in.
 */
using BradeLio.Cliente.Services;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BradeLio.Cliente.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ConfirmarCorreoPage : ContentPage
    {
        public ConfirmarCorreoPage()
        {
            InitializeComponent();
            // Sets the label of the back button shown on pages pushed from this one.
            NavigationPage.SetBackButtonTitle(this, "Atrás");
        }
        async void IngresarClicked(object sender, System.EventArgs e)
        {
            // Pushes onto the detail pane's navigation stack.
            await App.MasterDetail.Detail.Navigation.PushAsync(new ContraseniaProvisionalPage());
        }
    }
}
