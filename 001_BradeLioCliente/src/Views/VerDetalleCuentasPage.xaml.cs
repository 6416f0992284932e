/*
 * Page that hands the ReporteCreditoDTO it is constructed with to its header score view only, not
 * to the whole page.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using BradeLio.Cliente.Models.Objetos;
using BradeLio.Cliente.Controls;
using BradeLio.Cliente.Resources;
namespace BradeLio.Cliente.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class VerDetalleCuentasPage : ContentPage
    {
        public VerDetalleCuentasPage(ReporteCreditoDTO reporte)
        {
            // This must run before the binding below, because it creates HeaderScoreView from the
            // XAML.
            InitializeComponent();

            HeaderScoreView.BindingContext = reporte;
        }


    }
}
