/*
 * Gives one four-character group of a card number, the ConverterParameter "1" to "4" choosing
 * which, so a card reads in four labels: "4111111111111111" with "2" gives "1111". A group past
 * the end of a shorter number is empty.
 */
using System;
using System.Globalization;
using Xamarin.Forms;

namespace BradeLio.Cliente.Converters
{
    public class NumeroTarjetaCreditoConverter : IValueConverter
    {
        private const int DIGITOS_GRUPO = 4;

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var numero = (value as string ?? string.Empty).Replace(" ", string.Empty);
            var grupo = int.Parse((string)parameter);
            var inicio = (grupo - 1) * DIGITOS_GRUPO;
            if (inicio >= numero.Length)
            {
                return string.Empty;
            }
            return numero.Substring(inicio, Math.Min(DIGITOS_GRUPO, numero.Length - inicio));
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
