/*
 * Turns a credit-report or card value into the FormattedText of a Label: a date as dd/MM/yyyy, any
 * other value as its text. A missing value (null, empty text or an unset DateTime) shows the
 * ConverterParameter, or "Sin información" without one, in a grey 14-point span. Usable as
 * {converters:PeorAtrasoConverter} too.
 */
using System;
using System.Globalization;
using BradeLio.Cliente.Resources;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BradeLio.Cliente.Converters
{
    public class PeorAtrasoConverter : IValueConverter, IMarkupExtension
    {
        private const string FORMATO_FECHA = "dd/MM/yyyy";

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var texto = value is DateTime fecha
                ? (fecha == default(DateTime) ? null : fecha.ToString(FORMATO_FECHA))
                : value?.ToString();

            var formato = new FormattedString();
            if (string.IsNullOrWhiteSpace(texto))
            {
                formato.Spans.Add(new Span
                {
                    Text = parameter as string ?? AppResources.EtiquetaSinInformacion,
                    ForegroundColor = (Color)Application.Current.Resources["ColorGrisEtiqueta"],
                    FontSize = 14d
                });
            }
            else
            {
                formato.Spans.Add(new Span { Text = texto });
            }
            return formato;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }

        public object ProvideValue(IServiceProvider serviceProvider)
        {
            return this;
        }
    }
}
