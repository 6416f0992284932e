/*
 * A filter group: the collection holds the options, Encabezado is its heading, and Filtros returns
 * the collection itself.
 */
using BradeLio.Cliente.Controls;

namespace BradeLio.Cliente.Models.Objetos
{
    public class ListaFiltros: CustomCollection<OpcionFiltroDTO>
    {
        public string Encabezado { get; set; }

        public CustomCollection<OpcionFiltroDTO> Filtros { get { return this; } }
    }
}
