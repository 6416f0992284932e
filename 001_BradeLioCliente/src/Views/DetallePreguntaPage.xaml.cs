/*
 * Code-behind that builds the page from compiled markup; it sets no binding context itself.
 */
using BradeLio.Cliente.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BradeLio.Cliente.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DetallePreguntaPage : ContentPage
    {
        public DetallePreguntaPage()
        {
            // Creates the labels declared in markup; skipping this call leaves the page empty.
            InitializeComponent();
        }
    }
}
