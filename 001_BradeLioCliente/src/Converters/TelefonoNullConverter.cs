/*
 * Shows a phone number, or "No definido" when there is none.
 */
using System;
using System.Globalization;
using BradeLio.Cliente.Resources;
using Xamarin.Forms;

namespace BradeLio.Cliente.Converters
{
    public class TelefonoNullConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // A value that is not a string becomes null through the as cast, so it also shows
            // NoDefinido, as does text that is only whitespace.
            var telefono = value as string;
            return string.IsNullOrWhiteSpace(telefono) ? AppResources.NoDefinido : telefono;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // The phone text is display only; writing back throws.
            throw new NotImplementedException();
        }
    }
}
