/*
 * Names a month number (1 to 12) with its short Spanish name, e.g. 3 gives "Mar"; no month gives
 * an empty text.
 */
using System;
using System.Globalization;
using BradeLio.Cliente.Resources;
using Xamarin.Forms;

namespace BradeLio.Cliente.Converters
{
    public class MesAnioConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // The index is the month minus one, so the twelve names must stay in calendar order.
            string[] meses =
            {
                AppResources.EtiquetaMesEnero, AppResources.EtiquetaMesFebrero, AppResources.EtiquetaMesMarzo,
                AppResources.EtiquetaMesAbril, AppResources.EtiquetaMesMayo, AppResources.EtiquetaMesJunio,
                AppResources.EtiquetaMesJulio, AppResources.EtiquetaMesAgosto, AppResources.EtiquetaMesSeptiembre,
                AppResources.EtiquetaMesOctubre, AppResources.EtiquetaMesNoviembre, AppResources.EtiquetaMesDiciembre
            };
            // Only a boxed int counts as a month. For example, 12 gives meses[11], the December
            // resource, while 0, 13, a long or a numeric string all give empty text.
            return value is int mes && mes >= 1 && mes <= meses.Length ? meses[mes - 1] : string.Empty;
        }

        /// <summary>
        /// This converter works one way only, so a two-way binding that writes back would throw.
        /// </summary>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
