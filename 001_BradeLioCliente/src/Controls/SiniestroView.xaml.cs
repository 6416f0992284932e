/*
 * Code-behind for a tappable claim list item: a tap publishes the bound claim through
 * MessagingCenter, with this view as sender, so subscribers can react.
 */
using BradeLio.Cliente.Models.Objetos;
using BradeLio.Cliente.Resources;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BradeLio.Cliente.Controls
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SiniestroView : ContentView
    {
        public SiniestroView()
        {
            InitializeComponent();
        }

        private void SiniestroTapped(object sender, System.EventArgs e)
        {
            // Nothing is sent while the binding context is null or not a SiniestroDTO.
            if (BindingContext is SiniestroDTO siniestro)
            {
                MessagingCenter.Send(this, AppResources.TipoMessagingCenterSiniestro, siniestro);
            }
        }
    }
}
