/*
 * Wraps a list of T items together with an EstatusRoboCartera flag. Only the flag calls
 * SetPropertyChanged; replacing the list does not.
 */
using System.Collections.Generic;
using BradeLio.Cliente.Helpers.Base;
using Newtonsoft.Json;

namespace BradeLio.Cliente.Models.Objetos
{
    /// <summary>
    /// Clase interna para cartera e identificaciones (service ObtieneIdentificaciones)
    /// </summary>
    public class CarteraIdentificacionDTO<T> : BaseNotify
    {
        private bool estatusRoboCartera { get; set; }
        /// <summary>
        /// Every set calls SetPropertyChanged, even when the value is unchanged.
        /// </summary>
        public bool EstatusRoboCartera
        {
            get { return estatusRoboCartera;}
            set {
                estatusRoboCartera = value;
                SetPropertyChanged("EstatusRoboCartera");
            }
        }
        public List<T> Identificaciones { get; set; }
    }
}
