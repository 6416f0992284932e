/*
 * FAQ category with its questions and a flag for whether its detail is shown.
 */
using BradeLio.Cliente.Helpers.Base;
using System;
using System.Collections.Generic;

namespace BradeLio.Cliente.Models.Objetos
{
    public class CategoriaPreguntaDTO: BaseNotify
    {
        public Guid GuidCategoriaPregunta { get; set; }
        public string NombreCategoria { get; set; }
        public List<PreguntaFrecuenteDTO> Preguntas { get; set; }
        /// <summary>
        /// Private backing; EsVisibleDetalle calls SetPropertyChanged on every set, even when the
        /// value doesn't change.
        /// </summary>
        private bool esVisibleDetalle { get; set; }
        public bool EsVisibleDetalle {
            get { return esVisibleDetalle; }
            set
            {
                esVisibleDetalle = value;
                SetPropertyChanged("EsVisibleDetalle");
            }
        }
    }
}
