/*
 * Exposes the current registration step as a bindable Estatus property. The compiled XAML recolors
 * each step circle through data triggers on the path Estatus.
 */
using BradeLio.Cliente.Models.Enumerators;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BradeLio.Cliente.Controls
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class HeaderRegisterControl : ContentView
    {
        /// <summary>
        /// Defaults to SeleccionarPlan, so an unbound header shows the first step. OneWay never
        /// writes changes back to the source.
        /// </summary>
        public static readonly BindableProperty EstatusProperty =
        BindableProperty.Create("Estatus", typeof(EstatusRegistro), typeof(HeaderRegisterControl), EstatusRegistro.SeleccionarPlan, BindingMode.OneWay);

        public EstatusRegistro Estatus
        {
            get { return (EstatusRegistro)GetValue(EstatusProperty); }
            set { SetValue(EstatusProperty, value); }
        }

        public HeaderRegisterControl()
        {
            // Builds the XAML children, including the triggers, so it must run before they are
            // used.
            InitializeComponent();
        }
    }
}
