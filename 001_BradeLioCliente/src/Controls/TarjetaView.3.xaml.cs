using BradeLio.Cliente.Helpers;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BradeLio.Cliente.Controls
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TarjetaView : ContentView
    {
    }
}
