using System;
using System.Globalization;
using System.Linq;
using System.Runtime.CompilerServices;
using Xamarin.Forms;

namespace BradeLio.Cliente.Helpers
{
    /// <summary>
    /// The app's saved values. They live in Application.Current.Properties under the property's
    /// name and are saved after every change, so they survive a restart. Text values read
    /// string.Empty and Guids Guid.Empty while unset.
    /// </summary>
    public static class Settings
    {
        public static string Token { get { return Obtener(string.Empty); } set { Guardar(value); } }
        public static string RefreshToken { get { return Obtener(string.Empty); } set { Guardar(value); } }
        public static Guid GuidCliente { get { return ObtenerGuid(); } set { Guardar(value.ToString()); } }
        public static Guid GuidUsuario { get { return ObtenerGuid(); } set { Guardar(value.ToString()); } }
        public static Guid GuidTipoPlan { get { return ObtenerGuid(); } set { Guardar(value.ToString()); } }
        public static bool SeModificoInformacionCliente { get { return Obtener(false); } set { Guardar(value); } }
        public static bool SeModificoTarjetaIdentificacion { get { return Obtener(false); } set { Guardar(value); } }
        public static bool SeReportoSiniestro { get { return Obtener(false); } set { Guardar(value); } }
        public static bool EstatusRoboCartera { get { return Obtener(false); } set { Guardar(value); } }
        public static bool EsPorCodigo { get { return Obtener(false); } set { Guardar(value); } }
        public static bool ConfirmacionPendiente { get { return Obtener(false); } set { Guardar(value); } }
        public static bool FingerprintHabilitado { get { return Obtener(false); } set { Guardar(value); } }
        public static bool AsistenteActivo { get { return Obtener(false); } set { Guardar(value); } }
        /// <summary>
        /// The plan's module Guids; callers search it with ToUpper().Contains.
        /// </summary>
        public static string ModuloSistemas { get { return Obtener(string.Empty); } set { Guardar(value); } }
        /// <summary>
        /// A ServicioEstados value.
        /// </summary>
        public static int EstadoServicio { get { return Obtener(0); } set { Guardar(value); } }
        /// <summary>
        /// A TipoMovimientoPagar value: 0 card, 1 activation code.
        /// </summary>
        public static int TipoActivacion { get { return Obtener(0); } set { Guardar(value); } }
        public static string ClaveOperacion { get { return Obtener(string.Empty); } set { Guardar(value); } }
        public static string CodigoActivacion { get { return Obtener(string.Empty); } set { Guardar(value); } }
        /// <summary>
        /// The password of the last sign-in, saved ciphered with ClaseCifrado; fingerprint sign-in sends it again.
        /// </summary>
        public static string Contrasenia { get { return ClaseCifrado.DescifraString(Obtener(string.Empty)); } set { Guardar(ClaseCifrado.CifraString(value)); } }
        public static string CorreoPrincipal { get { return Obtener(string.Empty); } set { Guardar(value); } }
        public static string NombreUsuario { get { return Obtener(string.Empty); } set { Guardar(value); } }
        public static string NumeroLogin { get { return Obtener(string.Empty); } set { Guardar(value); } }
        public static string NumeroTelefono { get { return Obtener(string.Empty); } set { Guardar(value); } }
        /// <summary>
        /// The number that last finished the assistant; empty until then, which sends the start-up
        /// to the slider.
        /// </summary>
        public static string UltimoNumeroLogueado { get { return Obtener(string.Empty); } set { Guardar(value); } }
        /// <summary>
        /// The chosen PlanDTO as JSON.
        /// </summary>
        public static string PlanSeleccionado { get { return Obtener(string.Empty); } set { Guardar(value); } }

        /// <summary>
        /// Ends the session (start-up, sign-out, expiry). It keeps what the next start needs: the
        /// pending confirmation (and its user Guid), the phone number, the last number that finished
        /// the assistant, and the fingerprint switch with the password it signs in with.
        /// </summary>
        public static void Clear()
        {
            string[] conservar =
            {
                nameof(ConfirmacionPendiente), nameof(UltimoNumeroLogueado), nameof(NumeroTelefono),
                nameof(FingerprintHabilitado), nameof(Contrasenia)
            };
            bool conservarUsuario = ConfirmacionPendiente;

            foreach (string clave in Application.Current.Properties.Keys.ToList())
            {
                if (!conservar.Contains(clave) && !(conservarUsuario && clave == nameof(GuidUsuario)))
                {
                    Application.Current.Properties.Remove(clave);
                }
            }
            Application.Current.SavePropertiesAsync();
        }

        static T Obtener<T>(T porDefecto, [CallerMemberName] string clave = null)
        {
            // The saved file may hand a number back in another numeric type, so values are converted.
            if (Application.Current.Properties.TryGetValue(clave, out object valor) && valor != null)
            {
                return (T)Convert.ChangeType(valor, typeof(T), CultureInfo.InvariantCulture);
            }
            return porDefecto;
        }

        static Guid ObtenerGuid([CallerMemberName] string clave = null)
        {
            return Guid.TryParse(Obtener(string.Empty, clave), out Guid guid) ? guid : Guid.Empty;
        }

        static void Guardar(object valor, [CallerMemberName] string clave = null)
        {
            Application.Current.Properties[clave] = valor;
            Application.Current.SavePropertiesAsync();
        }
    }
}
