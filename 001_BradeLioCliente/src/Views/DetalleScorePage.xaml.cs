/*
 * Code-behind whose constructor builds the page declared in the compiled XAML: three localized
 * bullet points in a scrolling list.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BradeLio.Cliente.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DetalleScorePage : ContentPage
    {
        public DetalleScorePage()
        {
            // Creates the XAML-declared elements, so it must run before any code uses them.
            InitializeComponent();
        }
    }
}
