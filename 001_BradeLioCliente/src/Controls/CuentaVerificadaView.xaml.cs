/*
 * One checked e-mail of the monitoring detail; its BindingContext is a CorreoVerificadoDTO: the
 * e-mail with the date it was checked, then each breach found for it (site, domain, date).
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BradeLio.Cliente.Controls
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CuentaVerificadaView : ContentView
    {
        public CuentaVerificadaView()
        {
            InitializeComponent();
        }
    }
}
