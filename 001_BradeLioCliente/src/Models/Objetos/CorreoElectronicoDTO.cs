/*
 * Bindable email address entry for the current client. DireccionCorreo and Descripcion raise
 * change notifications through BaseNotify's SetPropertyChanged, while the other properties are
 * plain.
 */
using BradeLio.Cliente.Models.Enumerators;
using BradeLio.Cliente.Helpers;
using System;
using Newtonsoft.Json;
using BradeLio.Cliente.Helpers.Base;

namespace BradeLio.Cliente.Models.Objetos
{
    public class CorreoElectronicoDTO : BaseNotify
    {
        public Guid GuidCorreoElectronico { get; set; }
        /// <summary>
        /// Private backing store; writing it directly skips the notification.
        /// </summary>
        string direccionCorreo { get; set; }
        public string DireccionCorreo {
            get { return direccionCorreo; }
            set {
                direccionCorreo = value;
                SetPropertyChanged("DireccionCorreo");
            }
        }

        string descripcion { get; set; }
        public string Descripcion
        {
            get
            {
                return descripcion;
            }
            set
            {
                descripcion = value;
                SetPropertyChanged("Descripcion");
            }
        }
        /// <summary>
        /// Read-only and taken from Settings at each read, so it reflects whichever client is
        /// stored there, not a value set on this object.
        /// </summary>
        public Guid GuidCliente { get { return Settings.GuidCliente; } }
        public TiposCorreoElectronico TipoCorreo { get; set; }

        /// <summary>
        /// Newtonsoft skips this flag and Editar, so neither reaches the serialized payload.
        /// </summary>
        [JsonIgnoreAttribute]
        public bool SePuedeEliminar { get; set; }
        [JsonIgnoreAttribute]
        public bool Editar { get; set; }
    }
}
