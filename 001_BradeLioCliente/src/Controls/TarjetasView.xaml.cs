/*
 * Code-behind for a card list item; all displayed values come from XAML bindings, not code.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using BradeLio.Cliente.Models.Enumerators;

namespace BradeLio.Cliente.Controls
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TarjetasView : ContentView
    {
        public TarjetasView()
        {           
            // Builds the compiled XAML tree; child elements exist only after this call.
            InitializeComponent();
        }
    }
}
