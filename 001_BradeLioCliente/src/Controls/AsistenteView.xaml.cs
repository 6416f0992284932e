/*
 * Page of the assistant carousel; its BindingContext is an OpcionMenuDTO with Icono and
 * Descripcion.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BradeLio.Cliente.Controls
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AsistenteView : ContentView
    {
        public AsistenteView()
        {
            InitializeComponent();
        }
    }
}
