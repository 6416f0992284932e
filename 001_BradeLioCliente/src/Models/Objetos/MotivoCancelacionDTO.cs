/*
 * Selectable cancellation reason; only the Seleccionado setter raises a change notification.
 */
using BradeLio.Cliente.Helpers.Base;

namespace BradeLio.Cliente.Models.Objetos
{
    public class MotivoCancelacionDTO : BaseNotify
    {
        public int Id { get; set; }
        /// <summary>
        /// This is public but sends no notification, so assigning it instead of Seleccionado
        /// changes the value without telling bindings.
        /// </summary>
        public bool seleccionado { get; set; }
        public bool Seleccionado
        {
            get { return seleccionado; }
            set
            {
                seleccionado = value;
                SetPropertyChanged("Seleccionado");
            }
        }

        public string Descripcion { get; set; }
    }
}
