/*
 * One selectable filter option with an Id, a description and the alert filter type it belongs to.
 */
using BradeLio.Cliente.Helpers.Base;
using BradeLio.Cliente.Models.Enumerators;

namespace BradeLio.Cliente.Models.Objetos
{
    public class OpcionFiltroDTO : BaseNotify
    {
        public string Id { get; set; }
        public string Descripcion { get; set; }
        private bool seleccionado { get; set; }
        /// <summary>
        /// The setter stores the value in the private backing property and notifies on every
        /// assignment, so toggling updates bound views.
        /// </summary>
        public bool Seleccionado
        {
            get { return seleccionado; }
            set
            {
                seleccionado = value;
                SetPropertyChanged("Seleccionado");
            }
        }
        public TipoFiltroAlerta TipoFiltroAlerta { get; set; }
    }
}
