/*
 * Shows a text in upper case; null stays null.
 */
using System;
using System.Globalization;
using Xamarin.Forms;

namespace BradeLio.Cliente.Converters
{
    public class ToUpperConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Non-string values are upper-cased through their ToString text, for example an enum
            // value Vigente gives "VIGENTE"; ToUpper uses the current culture, not the culture
            // argument.
            return value?.ToString().ToUpper();
        }

        /// <summary>
        /// Only one-way bindings can use this converter, because writing a value back throws.
        /// </summary>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
