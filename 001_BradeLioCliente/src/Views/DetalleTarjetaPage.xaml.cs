/*
 * Code-behind that hands the chosen card to the view model the XAML binding supplies, refreshes a
 * token each time the page appears, and cancels the view model's tasks when it leaves.
 */
using BradeLio.Cliente.Helpers;
using BradeLio.Cliente.Models.Objetos;
using BradeLio.Cliente.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BradeLio.Cliente.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DetalleTarjetaPage : ContentPage
    {
        private readonly DetalleTarjetasViewModel viewModel;

        public DetalleTarjetaPage(ContenidoCarteraDTO tarjeta)
        {
            InitializeComponent();
            NavigationPage.SetBackButtonTitle(this, "Atrás");

            // The view model is set by the XAML BindingContext, so this cast works only after
            // InitializeComponent.
            viewModel = (DetalleTarjetasViewModel)BindingContext;

            // When true, a trigger hides the report button.
            viewModel.AsistenteActivo = Settings.AsistenteActivo;
            viewModel.Tarjeta = tarjeta;
        }

        protected override async void OnAppearing()
        {
            base.OnAppearing();
            await viewModel.RefreshTokenAsync();
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();

            viewModel.CancelTasks();
        }
    }
}
