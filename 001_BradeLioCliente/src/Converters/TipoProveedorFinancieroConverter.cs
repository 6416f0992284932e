/*
 * Names the provider of an alert (TipoProveedor): Círculo de Crédito, Buró de Crédito, DarkWeb,
 * Robo/Extravío or VISA.
 */
using System;
using System.Globalization;
using BradeLio.Cliente.Models.Enumerators;
using BradeLio.Cliente.Resources;
using Xamarin.Forms;

namespace BradeLio.Cliente.Converters
{
    public class TipoProveedorFinancieroConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Null is handled first because Convert.ToInt32(null) returns 0, which would otherwise
            // be looked up as a provider.
            if (value == null)
            {
                return string.Empty;
            }

            // Convert.ToInt32 accepts the enum itself, an int or a numeric string. A value it
            // cannot convert throws instead of falling to the default. Note that Mattica shows the
            // DarkWeb label and Identificaciones the Robo/Extravío label.
            switch ((TipoProveedor)System.Convert.ToInt32(value))
            {
                case TipoProveedor.Circulo_Credito:
                    return AppResources.EtiquetaFiltroCirculoCredito;
                case TipoProveedor.Buro_Credito:
                    return AppResources.EtiquetaBuroCredito;
                case TipoProveedor.Mattica:
                    return AppResources.EtiquetaFiltroDarkWeb;
                case TipoProveedor.Identificaciones:
                    return AppResources.EtiquetaRoboExtravio;
                case TipoProveedor.Visa:
                    return AppResources.EtiquetaVisa;
                // Any other provider number shows empty text.
                default:
                    return string.Empty;
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
