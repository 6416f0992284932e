/*
 * Shows the chat page and, each time it appears, marks its view model busy for three seconds, then
 * refreshes its token.
 */
using BradeLio.Cliente.ViewModels;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BradeLio.Cliente.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ChatPage : ContentPage
    {
        private readonly ChatViewModel viewModel;
        private const int TIEMPO_ESPERA = 3000;

        public ChatPage()
        {
            InitializeComponent();

            // Reads the view model set by the XAML, so it must follow InitializeComponent.
            viewModel = (ChatViewModel)BindingContext;
        }

        protected override async void OnAppearing()
        {
            base.OnAppearing();

            viewModel.IsBusy = true;
            await Task.Delay(TIEMPO_ESPERA);
            viewModel.IsBusy = false;

            await viewModel.RefreshTokenAsync();
        }
    }
}
