/*
 * Shows the status of a credit-report account (ReporteCCCuentaDTO, bound with Path "."): an
 * account with a closing date is CERRADA, any other ABIERTA. For an Image.Source it gives the
 * matching icon, for a Label.Text the word. Usable as {converters:EstatusCuentaConverter} too.
 */
using System;
using System.Globalization;
using BradeLio.Cliente.Models.Objetos;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BradeLio.Cliente.Converters
{
    public class EstatusCuentaConverter : IValueConverter, IMarkupExtension
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (!(value is ReporteCCCuentaDTO cuenta))
            {
                return null;
            }

            var cerrada = cuenta.FechaCierreCuenta != default(DateTime);
            if (typeof(ImageSource).IsAssignableFrom(targetType))
            {
                return ImageSource.FromFile(cerrada ? "icon_servicio_cancelado" : "icon_servicio_activo");
            }
            return cerrada ? "CERRADA" : "ABIERTA";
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
