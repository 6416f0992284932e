/*
 * Sign-in session data for the client. It is filled from a token response whose snake_case and
 * dotted keys are mapped by JsonProperty attributes, plus account, device and plan fields that
 * bind by their own names. Only ContraseniaNueva calls SetPropertyChanged when set, so it is the
 * one member meant for live binding.
 */
using BradeLio.Cliente.Models.Enumerators;
using Newtonsoft.Json;
using System;
using BradeLio.Cliente.Helpers.Base;

namespace BradeLio.Cliente.Models.Security
{
    public class AccesoDatos : BaseNotify
    {
        [JsonProperty("access_token")]
        public string AccessToken { get; set; }
        public Guid GuidUsuario { get; set; }

        [JsonProperty("token_type")]
        public string TokenType { get; set; }

        [JsonProperty("expires_in")]
        public int ExpiresIn { get; set; }

        [JsonProperty("refresh_token")]
        public string RefreshToken { get; set; }

        /// <summary>
        /// Keys such as as:client_id, .issued and .expires contain characters a C# name can't
        /// carry, so these attributes are the only way those values bind.
        /// </summary>
        [JsonProperty("as:client_id")]
        public string ClientId { get; set; }

        [JsonProperty("userName")]
        public string UserName { get; set; }

        [JsonProperty("rol")]
        public string Rol { get; set; }

        [JsonProperty(".issued")]
        public DateTime Issued { get; set; }

        [JsonProperty(".expires")]
        public DateTime Expires { get; set; }

        [JsonProperty("NombreUsuario")]
        public string NombreUsuario { get; set; }

        [JsonProperty("cliente")]
        public Guid Cliente { get; set; }

        [JsonProperty("tipo_plan")]
        public Guid TipoPlan { get; set; }

        public string RequiereCambioClave { get; set; }
        public string TokenCambioClave { get; set; }
        public int RequiereConfirmacion { get; set; }
        public int TotalNotificaciones { get; set; }
        public string DispositivoAsignado { get; set; }
        public string IdentificadorDispositivo { get; set; }

        /// <summary>
        /// Private backing for ContraseniaNueva. Json.NET skips private members by default, so only
        /// the public property is read or written.
        /// </summary>
        private string contraseniaNueva { get; set; }
        /// <summary>
        /// The name passed to SetPropertyChanged must match the property name exactly, or a rename
        /// leaves it pointing at nothing.
        /// </summary>
        public string ContraseniaNueva { get { return contraseniaNueva; } set { contraseniaNueva = value; SetPropertyChanged("ContraseniaNueva"); } }
        public ServicioEstados EstadoServicio { get; set; }
        public TipoMovimientoPagar TipoActivacion { get; set; }
        public string CorreoElectronicoPrincipal { get; set; }
        public string ModulosSistemaPlanes { get; set; }
        public System.Guid Terminos { get; set; }
        public bool AceptoTerminos { get; set; }
    }
}
