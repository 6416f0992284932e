/*
 * Loads the slides into the view model from the XAML binding context, then keeps the page
 * background and the register button's border in step with whichever carousel slide is selected.
 */
using BradeLio.Cliente.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BradeLio.Cliente.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SliderPage : ContentPage
    {
        public SliderPage()
        {
            InitializeComponent();
            // The binding context is only assigned by the XAML, so this must follow
            // InitializeComponent.
            viewModel = (SliderViewModel)BindingContext;
            viewModel.ObtenerSliders();
            viewModel.BordeActivo = false;
        }

        private readonly SliderViewModel viewModel;

        private void CarouselViewControlPositionSelected(object sender, CarouselView.FormsPlugin.Abstractions.PositionSelectedEventArgs e)
        {
            // NewValue indexes CarouselLista directly, so carousel positions must match list
            // order.
            BackgroundColor = viewModel.CarouselLista[e.NewValue].ColorFondo;
            // For example, slide 4 gives true, and the XAML trigger turns the register frame's
            // border grey.
            viewModel.BordeActivo = e.NewValue == 1 || e.NewValue == 4;
        }
    }
}
