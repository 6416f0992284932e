/*
 * Builds the XAML view, then queues a UI-thread check that pushes the code confirmation page only
 * while this page type is still the detail navigation's root.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BradeLio.Cliente.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class RegistroUltimoPasoPage : ContentPage
    {
        public RegistroUltimoPasoPage()
        {
            InitializeComponent();

            // The check is queued, so it runs after the constructor returns rather than during it.
            Device.BeginInvokeOnMainThread(() =>
            {
                // El usuario haba navegado a otra pgina antes de carga completamente esta pgina, por consiguiente no lo seguiremos a esta pgina
                if (((NavigationPage)App.MasterDetail.Detail).RootPage.GetType() == typeof(RegistroUltimoPasoPage))
                {
                    Navigation.PushAsync(new ClaveConfirmacionPage());
                }
                return;
            }
            );
        }
    }
}
