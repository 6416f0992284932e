/*
 * Selectable item to report, pointing by Guid at a client identification or card, with an incident
 * type and description. Seleccionado and Nombre notify bindings on every set.
 */
using BradeLio.Cliente.Helpers.Base;
using BradeLio.Cliente.Models.Enumerators;
using Newtonsoft.Json;
using System;


namespace BradeLio.Cliente.Models.Objetos
{
    public class ReporteContenidoCarteraDTO: BaseNotify
    {
        public Guid GuidClienteIdentificacion { get; set; }
        public Guid GuidClienteTarjeta { get; set; }
        public TipoIncidente TipoIncidente { get; set; }
        public string DescripcionIncidente { get; set; }
        [JsonIgnoreAttribute]
        private bool seleccionado { get; set; }
        /// <summary>
        /// Selection and display name are marked JsonIgnore, so they stay out of the JSON sent with
        /// the incident data.
        /// </summary>
        [JsonIgnoreAttribute]
        public bool Seleccionado
        {
            get { return seleccionado; }
            set
            {
                seleccionado = value;
                SetPropertyChanged("Seleccionado");
            }
        }
        [JsonIgnoreAttribute]
        private string nombre { get; set; }
        [JsonIgnoreAttribute]
        public string Nombre
        {
            get { return nombre; }
            set
            {
                nombre = value;
                SetPropertyChanged("Nombre");
            }
        }
    }
}
