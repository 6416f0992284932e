/*
 * Wraps a page's content and, while IsBusy is true, lays a translucent layer with a running
 * activity indicator over it, which also keeps touches from reaching the content beneath.
 */
using Xamarin.Forms;

namespace BradeLio.Cliente.Controls
{
    public class LoadingControl : ContentView
    {
        public static readonly BindableProperty IsBusyProperty =
            BindableProperty.Create(nameof(IsBusy), typeof(bool), typeof(LoadingControl), false);

        public bool IsBusy
        {
            get { return (bool)GetValue(IsBusyProperty); }
            set { SetValue(IsBusyProperty, value); }
        }

        public LoadingControl()
        {
            // The ContentPresenter shows Content; the layer above it follows IsBusy.
            ControlTemplate = new ControlTemplate(() =>
            {
                var indicador = new ActivityIndicator { HorizontalOptions = LayoutOptions.Center, VerticalOptions = LayoutOptions.Center };
                indicador.SetBinding(ActivityIndicator.IsRunningProperty, new Binding(nameof(IsBusy), source: RelativeBindingSource.TemplatedParent));

                var capa = new Grid { BackgroundColor = Color.FromRgba(0, 0, 0, 0.3) };
                capa.SetBinding(IsVisibleProperty, new Binding(nameof(IsBusy), source: RelativeBindingSource.TemplatedParent));
                capa.Children.Add(indicador);

                var contenedor = new Grid();
                contenedor.Children.Add(new ContentPresenter());
                contenedor.Children.Add(capa);
                return contenedor;
            });
        }
    }
}
