/*
 * Code-behind for the account card; the layout and its bindings come from the compiled XAML.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BradeLio.Cliente.Controls
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DetalleCuentasView : ContentView
    {
        public DetalleCuentasView()
        {
            // Builds the controls; their bindings read the account from this view's
            // BindingContext.
            InitializeComponent();
        }
    }
}
