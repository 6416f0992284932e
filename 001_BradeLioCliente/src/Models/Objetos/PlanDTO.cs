using BradeLio.Cliente.Helpers.Base;
using System;

namespace BradeLio.Cliente.Models.Objetos
{
    /// <summary>
    /// A plan as listed by the service. Seleccionado, NuevoSeleccionado and Costo change while
    /// the plan is on screen (choosing a plan, a valid activation code), so they raise
    /// PropertyChanged; the whole object is also kept as JSON in Settings.PlanSeleccionado.
    /// </summary>
    public class PlanDTO : BaseNotify
    {
        public Guid GuidTipoPlan { get; set; }
        public string NombrePlan { get; set; }
        public string Descripcion { get; set; }

        double costo { get; set; }
        public double Costo
        {
            get { return costo; }
            set
            {
                costo = value;
                SetPropertyChanged("Costo");
            }
        }

        public double CostoConIva { get; set; }
        /// <summary>
        /// False for a plan that can be shown but not chosen.
        /// </summary>
        public bool Activo { get; set; }
        public bool PlanActual { get; set; }

        bool seleccionado { get; set; }
        public bool Seleccionado
        {
            get { return seleccionado; }
            set
            {
                seleccionado = value;
                SetPropertyChanged("Seleccionado");
            }
        }

        bool nuevoSeleccionado { get; set; }
        public bool NuevoSeleccionado
        {
            get { return nuevoSeleccionado; }
            set
            {
                nuevoSeleccionado = value;
                SetPropertyChanged("NuevoSeleccionado");
            }
        }
    }
}
