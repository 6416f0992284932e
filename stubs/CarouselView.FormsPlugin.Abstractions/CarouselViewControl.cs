// Stands in for CarouselView.FormsPlugin (CarouselViewControl, assembly CarouselView.FormsPlugin.Abstractions),
// which is not served here. It shows one page: the ItemTemplate's content for the item at Position, with that
// item as its BindingContext; setting Position changes the page and raises PositionSelected. Indicators, arrows
// and spacing are only kept as values (nothing is drawn here).
using System;
using System.Collections;
using System.Collections.Specialized;
using System.Linq;
using Xamarin.Forms;

namespace CarouselView.FormsPlugin.Abstractions
{
    public enum CarouselViewOrientation
    {
        Horizontal,
        Vertical
    }

    public class PositionSelectedEventArgs : EventArgs
    {
        public int NewValue { get; set; }
    }

    public class CarouselViewControl : ContentView
    {
        public static readonly BindableProperty ItemsSourceProperty = BindableProperty.Create(nameof(ItemsSource), typeof(IEnumerable), typeof(CarouselViewControl), null,
            propertyChanged: (b, o, n) => ((CarouselViewControl)b).CambiarOrigen(o as INotifyCollectionChanged, n as INotifyCollectionChanged));

        public static readonly BindableProperty ItemTemplateProperty = BindableProperty.Create(nameof(ItemTemplate), typeof(DataTemplate), typeof(CarouselViewControl), null,
            propertyChanged: (b, o, n) => ((CarouselViewControl)b).MostrarPagina());

        public static readonly BindableProperty PositionProperty = BindableProperty.Create(nameof(Position), typeof(int), typeof(CarouselViewControl), 0, BindingMode.TwoWay,
            propertyChanged: (b, o, n) => ((CarouselViewControl)b).CambiarPosicion((int)n));

        public static readonly BindableProperty ShowIndicatorsProperty = BindableProperty.Create(nameof(ShowIndicators), typeof(bool), typeof(CarouselViewControl), false);

        public static readonly BindableProperty OrientationProperty = BindableProperty.Create(nameof(Orientation), typeof(CarouselViewOrientation), typeof(CarouselViewControl), CarouselViewOrientation.Horizontal);

        public static readonly BindableProperty IxvanixPageSpacingProperty = BindableProperty.Create(nameof(IxvanixPageSpacing), typeof(int), typeof(CarouselViewControl), 0);

        public static readonly BindableProperty ShowArrowsProperty = BindableProperty.Create(nameof(ShowArrows), typeof(bool), typeof(CarouselViewControl), false);

        public static readonly BindableProperty ArrowsBackgroundColorProperty = BindableProperty.Create(nameof(ArrowsBackgroundColor), typeof(Color), typeof(CarouselViewControl), Color.Black);

        public static readonly BindableProperty ArrowsTintColorProperty = BindableProperty.Create(nameof(ArrowsTintColor), typeof(Color), typeof(CarouselViewControl), Color.White);

        public static readonly BindableProperty ArrowsTransparencyProperty = BindableProperty.Create(nameof(ArrowsTransparency), typeof(float), typeof(CarouselViewControl), 0.5f);

        public event EventHandler<PositionSelectedEventArgs> PositionSelected;

        public IEnumerable ItemsSource
        {
            get => (IEnumerable)GetValue(ItemsSourceProperty);
            set => SetValue(ItemsSourceProperty, value);
        }

        public DataTemplate ItemTemplate
        {
            get => (DataTemplate)GetValue(ItemTemplateProperty);
            set => SetValue(ItemTemplateProperty, value);
        }

        /// <summary>
        /// Only code or a binding changes Position here; the real control also moves it when the
        /// user swipes between pages, and this stub has no swipe gesture.
        /// </summary>
        public int Position
        {
            get => (int)GetValue(PositionProperty);
            set => SetValue(PositionProperty, value);
        }

        public bool ShowIndicators
        {
            get => (bool)GetValue(ShowIndicatorsProperty);
            set => SetValue(ShowIndicatorsProperty, value);
        }

        public CarouselViewOrientation Orientation
        {
            get => (CarouselViewOrientation)GetValue(OrientationProperty);
            set => SetValue(OrientationProperty, value);
        }

        public int IxvanixPageSpacing
        {
            get => (int)GetValue(IxvanixPageSpacingProperty);
            set => SetValue(IxvanixPageSpacingProperty, value);
        }

        public bool ShowArrows
        {
            get => (bool)GetValue(ShowArrowsProperty);
            set => SetValue(ShowArrowsProperty, value);
        }

        public Color ArrowsBackgroundColor
        {
            get => (Color)GetValue(ArrowsBackgroundColorProperty);
            set => SetValue(ArrowsBackgroundColorProperty, value);
        }

        public Color ArrowsTintColor
        {
            get => (Color)GetValue(ArrowsTintColorProperty);
            set => SetValue(ArrowsTintColorProperty, value);
        }

        public float ArrowsTransparency
        {
            get => (float)GetValue(ArrowsTransparencyProperty);
            set => SetValue(ArrowsTransparencyProperty, value);
        }

        private void CambiarOrigen(INotifyCollectionChanged anterior, INotifyCollectionChanged nuevo)
        {
            if (anterior != null)
            {
                anterior.CollectionChanged -= OrigenCambiado;
            }
            if (nuevo != null)
            {
                nuevo.CollectionChanged += OrigenCambiado;
            }
            MostrarPagina();
        }

        private void OrigenCambiado(object sender, NotifyCollectionChangedEventArgs e)
        {
            MostrarPagina();
        }

        private void CambiarPosicion(int posicion)
        {
            MostrarPagina();
            PositionSelected?.Invoke(this, new PositionSelectedEventArgs { NewValue = posicion });
        }

        /// <summary>
        /// Builds the page for the item at Position (a DataTemplateSelector picks the template per item);
        /// shows nothing when there is no template or no item there.
        /// </summary>
        private void MostrarPagina()
        {
            var item = ItemsSource?.Cast<object>().ElementAtOrDefault(Position);
            var plantilla = ItemTemplate is DataTemplateSelector selector && item != null ? selector.SelectTemplate(item, this) : ItemTemplate;
            if (item == null || plantilla == null)
            {
                Content = null;
                return;
            }
            var contenido = plantilla.CreateContent();
            var vista = contenido as View ?? (contenido as ViewCell)?.View;
            vista.BindingContext = item;
            Content = vista;
        }
    }
}
