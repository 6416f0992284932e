/*
 * Row of the alert list; its BindingContext is an AlertaCreditoDTO. Unread alerts keep the
 * notification background. Taps are handled by the list.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BradeLio.Cliente.Controls
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AlertaView : ContentView
    {
        public AlertaView()
        {
            InitializeComponent();
        }
    }
}
