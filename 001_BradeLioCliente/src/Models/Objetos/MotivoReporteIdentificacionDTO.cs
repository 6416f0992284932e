/*
 * Selectable reason for an identification report, with EsRobo marking theft. Seleccionado notifies
 * bindings on each assignment through SetPropertyChanged.
 */
using BradeLio.Cliente.Helpers.Base;
using BradeLio.Cliente.Models.Enumerators;

namespace BradeLio.Cliente.Models.Objetos
{
    public class MotivoReporteIdentificacionDTO : BaseNotify
    {
        public string Nombre { get; set; }
        public bool EsRobo { get; set; }
        private bool seleccionado { get; set; }
        public bool Seleccionado
        {
            get { return seleccionado; }
            set
            {
                seleccionado = value;
                SetPropertyChanged("Seleccionado");
            }
        }
    }
}
