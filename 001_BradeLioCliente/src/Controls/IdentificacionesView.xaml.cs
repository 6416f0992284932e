/*
 * Only loads the compiled XAML row, whose labels, icon and triggers all bind to the inherited
 * BindingContext.
 */
using BradeLio.Cliente.Models.Enumerators;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BradeLio.Cliente.Controls
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class IdentificacionesView : ContentView
    {
        public IdentificacionesView()
        {
            // Builds the markup tree; nothing shows before this runs.
            InitializeComponent();
        }
    }
}
