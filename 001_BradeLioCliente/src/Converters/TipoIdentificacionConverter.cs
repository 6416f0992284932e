/*
 * Names an identification type from its GuidTipoIdentificacion. ConverterParameter "0" gives the
 * type's name (for "...los datos de su {0}"); "1" gives the caption of its number field, e.g.
 * "Número de Pasaporte". The "other" type and an unknown Guid read as "Identificación".
 */
using System;
using System.Globalization;
using BradeLio.Cliente.Models.Enumerators;
using BradeLio.Cliente.Resources;
using Xamarin.Forms;

namespace BradeLio.Cliente.Converters
{
    public class TipoIdentificacionConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var tipo = value is Guid guid ? guid : Guid.Empty;
            string nombre;
            if (tipo == TipoIdentificacion.GuidINE)
                nombre = AppResources.EtiquetaINE;
            else if (tipo == TipoIdentificacion.GuidPasaporte)
                nombre = AppResources.EtiquetaPasaporte;
            else if (tipo == TipoIdentificacion.GuidLicencia)
                nombre = AppResources.EtiquetaLicenciaConducir;
            else if (tipo == TipoIdentificacion.GuidCedula)
                nombre = AppResources.EtiquetaCedula;
            else if (tipo == TipoIdentificacion.GuidCartillaMilitar)
                nombre = AppResources.EtiquetaCartillaMilitar;
            else if (tipo == TipoIdentificacion.GuidFormaMigratoria)
                nombre = AppResources.EtiquetaFormaMigratoria;
            else
                nombre = AppResources.EtiquetaIdentificacion;

            return (parameter as string) == "1" ? $"Número de {nombre}" : nombre;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
