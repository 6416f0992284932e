/*
 * Renders one FAQ category as a list of tappable question rows. When the binding context becomes a
 * CategoriaPreguntaDTO, one row per question is built and added to DetalleCatgoria on the main
 * thread. Tapping the category flips its EsVisibleDetalle flag. Tapping a row passes the
 * question's Guid through a command, finds the matching question in the current category and
 * pushes a DetallePreguntaPage onto the navigation stack of App.MasterDetail.Detail.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using BradeLio.Cliente.Models.Objetos;
using BradeLio.Cliente.ViewModels;
using BradeLio.Cliente.Views;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BradeLio.Cliente.Controls
{
	public partial class PreguntasFrecuentesView : ContentView
	{
        public PreguntasFrecuentesView ()
		{
			InitializeComponent ();
		    // Subscribed after InitializeComponent, so DetalleCatgoria already exists when the
		    // handler runs.
		    BindingContextChanged += PreguntasFrecuentesViewBindingContextChanged;
		}

	    private void PreguntasFrecuentesViewBindingContextChanged(object sender, EventArgs e)
	    {
            // Any other binding context is ignored. Rows are appended to what DetalleCatgoria
            // already holds, so each new category context adds its questions after any existing
            // rows.
            if (BindingContext is CategoriaPreguntaDTO categoria)
	        {
	            Device.BeginInvokeOnMainThread(() =>
	            {
	                foreach (var pregunta in categoria.Preguntas)
	                {
	                    DetalleCatgoria.Children.Add(CreaPreguntaStackLayout(pregunta));
	                }
	            });
	        }
	    }

        StackLayout CreaPreguntaStackLayout(PreguntaFrecuenteDTO pregunta)
        {
            // The outer vertical stack holds the question row and a separator line under it. The
            // gesture recognizer is attached to this stack, so the whole row responds to taps.
            var stackLayout = new StackLayout
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                HeightRequest = 60
            };

            var detalleLayout = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                Padding = new Thickness(20, 0),
                HeightRequest = 60
            };

            detalleLayout.Children.Add(new Label
            {
                Text = pregunta.TextoPregunta,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                Style = (Style)Application.Current.Resources["EtiquetaNombrePreguntaEstilo"]
            });

            detalleLayout.Children.Add(new Image
            {
                Source = "flecha_menu",
                Aspect = Aspect.AspectFit,
                HorizontalOptions = LayoutOptions.End,
                VerticalOptions = LayoutOptions.CenterAndExpand,
            });

            stackLayout.Children.Add(detalleLayout);
            // A 0.5-high BoxView with the ColorSeparator resource draws the divider line between
            // rows.
            stackLayout.Children.Add(new BoxView
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.End,
                HeightRequest = 0.5,
                BackgroundColor = (Color)Application.Current.Resources["ColorSeparator"]
            });

            // Only the Guid travels as the parameter. The command casts it back to Guid, so the
            // parameter must stay a Guid.
            var tapGestureRecognizer = new TapGestureRecognizer
            {
                CommandParameter = pregunta.GuidPregunta,
                Command = new Command(async parameter => await DetallePreguntaAsync((Guid)parameter))
            };
            stackLayout.GestureRecognizers.Add(tapGestureRecognizer);

            return stackLayout;
        }

        void CategoriaTapped(object sender, EventArgs e)
        {
            if (BindingContext is CategoriaPreguntaDTO categoria)
            {
                Device.BeginInvokeOnMainThread(() =>
                {
                    // Runs on the main thread because the flag is tied to what the view shows.
                    categoria.EsVisibleDetalle = !categoria.EsVisibleDetalle;
                });
            }
        }

        private async Task DetallePreguntaAsync(Guid guidPregunta)
        {
            if (BindingContext is CategoriaPreguntaDTO categoria)
            {
                // The question is found again in the current BindingContext. If the context has
                // changed or no Guid matches, nothing is pushed.
                var pregunta = categoria.Preguntas.FirstOrDefault(x => x.GuidPregunta == guidPregunta);
                if (pregunta != null)
                {
                    await App.MasterDetail.Detail.Navigation.PushAsync(new DetallePreguntaPage
                    {
                        BindingContext = pregunta
                    });
                }
            }
        }
    }
}
