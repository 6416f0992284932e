/*
 * Picks a display template for each ContenidoCarteraDTO item: an item whose
 * GuidClienteIdentificacion differs from the default Guid gets IdentificacionTemplate, and every
 * other item gets TarjetaTemplate.
 */
using BradeLio.Cliente.Models.Objetos;
using System;
using Xamarin.Forms;

namespace BradeLio.Cliente.Controls
{
    public class MiCarteraDataTemplateSelector : DataTemplateSelector
    {

        public DataTemplate IdentificacionTemplate { get; set; }
        public DataTemplate TarjetaTemplate { get; set; }

        protected override DataTemplate OnSelectTemplate(object item, BindableObject container)
        {
            // The cast assumes every bound item is a ContenidoCarteraDTO.
            var contenido = ((ContenidoCarteraDTO)item);
            if (!contenido.GuidClienteIdentificacion.Equals(default(Guid)))
                return IdentificacionTemplate;
            else
                return TarjetaTemplate;
        }
    }
}
