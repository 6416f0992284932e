using BradeLio.Cliente.Contracts;
using BradeLio.Cliente.Helpers.Configuracion;
using BradeLio.Cliente.Helpers;
using BradeLio.Cliente.Models.Objetos;
using BradeLio.Cliente.Models.Security;
using BradeLio.Cliente.Models.Services;
using System;
using System.Threading;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace BradeLio.Cliente.Services.Login
{
    /// <summary>
    /// Login and token refresh post form-style text to the auth host; the other calls post to the
    /// API host with the stored token.
    /// </summary>
    public class LoginService:ILoginService
    {
        private readonly IRequestService requestService;

        public LoginService()
        {
            this.requestService = DependencyService.Get<IRequestService>(DependencyFetchTarget.GlobalInstance);
        }

        /// <summary>
        /// Solicita al servicio obtener la autenticación del cliente
        /// </summary>
        /// <param name="numeroTelefono">Número de teléfono del cliente. Usuario del aplicativo.</param>
        /// <param name="contrasenia">Contraseña para acceder.</param>
        /// <param name="ct">Cancellation token para la tarea.</param>
        /// <returns>Datos de acceso del usuario.</returns>
        public async Task<AccesoDatos> IngresarAsync(string numeroTelefono, string contrasenia, CancellationToken ct)
        {
            // This instance is never returned; the method returns the deserialized response.
            var accesoDatos = new AccesoDatos();

            // The token endpoint is UrlAuthBase plus "/token", so UrlAuthBase must not end with a
            // slash.
            var url = $"{Configuracion.Config.UrlAuthBase}";
            // Phone number and password are placed into the configured parameter template, with the
            // password escaped, so characters such as '&' or '=' in the password reach the
            // server intact.
            var datos = String.Format(Configuracion.Config.ParametrosAut, numeroTelefono, Uri.EscapeDataString(contrasenia ?? ""))??"";
            // Passes an empty token because no session exists yet, and true in the last argument,
            // as the refresh call does.
            var data = await requestService.PostAsync<string, AccesoDatos>(url + "/token", datos, ct,"",null, true);
            return data;
        }

        /// <summary>
        /// Solicita la actualización de token con el refresh token.
        /// </summary>
        /// <returns>Tarea con nuevo accesotoken con el refreshtoken.</returns>
        public async Task<AccesoDatos> RefreshTokenAsync(CancellationToken ct)
        {
            // This instance is never returned; the method returns the deserialized response.
            var accesoDatos = new AccesoDatos();


            var url = $"{Configuracion.Config.UrlAuthBase}";
            // Uses the refresh token saved in Settings, so a login must have stored one first.
            var datos = String.Format(Configuracion.Config.ParametrosAutRefresh, Settings.RefreshToken) ?? "";
            // Same call shape as login: empty bearer token, null, and true for the token endpoint.
            var data = await requestService.PostAsync<string, AccesoDatos>(url + "/token", datos, ct, "", null, true);
            return data;
        }

        /// <summary>
        /// Solicita la modificación de la contraseña del cliente
        /// </summary>
        /// <param name="data">Datos con la contraseña actual y la nueva</param>
        /// <param name="ct">Cancellation token para la tarea.</param>
        /// <returns>Tarea de cambio de la contraseña</returns>
        public async Task<ResultadoServicio<RespuestaSimpleServicio>> ModificarContraseniaAsync(EditarContraseniaModel data, CancellationToken ct)
        {
            // The base and the operation are joined only at the call, giving the same
            // concatenation as the other URLs.
            var url = $"{Configuracion.Config.UrlApiBase}";
            var operacion = Configuracion.Config.EditarContrasenia;
            return await requestService.PostAsync<EditarContraseniaModel, ResultadoServicio<RespuestaSimpleServicio>>(url + operacion, data, ct, Settings.Token);
        }
        /// <summary>
        /// Obtiene los datos del usuario
        /// </summary>
        /// <param name="guidUsuario">Guid del usuario a consultar</param>
        /// <returns>Información del usuario</returns>
        public async Task<UsuarioDTO> ObtenerUsuarioAsync(Guid guidUsuario, CancellationToken ct)
        {
            // This empty user is returned only when the whole response is null.
            var usuario = new UsuarioDTO();

            var operacion = string.Format(Configuracion.Config.ObtenerUsuario, guidUsuario);

            var respuesta = await requestService.GetAsync<ResultadoServicio<UsuarioDTO>>($"{Configuracion.Config.UrlApiBase}{operacion}", ct, Settings.Token);
            // Only the wrapper is null-checked; if the response has a null Dato, the method
            // returns null.
            if (respuesta != null)
            {
                usuario = respuesta.Dato;
            }
            return usuario;
        }

        public async Task<RespuestaTextoConfirmacionModel> ValidarClaveConfirmacionAsync(TextoConfirmacionModel confirmacion, CancellationToken ct)
        {
            // This default is kept only when the response wrapper itself is null.
            RespuestaTextoConfirmacionModel respuestaConfirmacion = new RespuestaTextoConfirmacionModel();

            string url = $"{Configuracion.Config.UrlApiBase}{Configuracion.Config.ValidarClaveConfirmacion}";
            var respuesta = await requestService.PostAsync<TextoConfirmacionModel, ResultadoServicio<RespuestaTextoConfirmacionModel>>(url, confirmacion, ct, Settings.Token);
            // A non-null wrapper replaces the default with Dato, even when Dato is null.
            if (respuesta != null)
            {
                respuestaConfirmacion = respuesta.Dato;
            }

            return respuestaConfirmacion;    
        }

        public async Task<RespuestaTextoConfirmacionModel> GenerarNuevoCodigoAsync(CancellationToken ct)
        {
            RespuestaTextoConfirmacionModel respuestaConfirmacion = new RespuestaTextoConfirmacionModel();

            // Uses the user Guid from Settings, not the customer Guid used by the report calls.
            string operacion = $"{ string.Format(Configuracion.Config.GenerarNuevoCodigo, Settings.GuidUsuario)}";
            var respuesta = await requestService.GetAsync<ResultadoServicio<RespuestaTextoConfirmacionModel>>($"{Configuracion.Config.UrlApiBase}{operacion}", ct, Settings.Token);
            if (respuesta != null)
            {
                respuestaConfirmacion = respuesta.Dato;
            }
            return respuestaConfirmacion;
        }

        /// <summary>
        /// Posts the device data and returns the inner Dato, following the same null rule as the
        /// confirmation calls.
        /// </summary>
        public async Task<RespuestaTextoConfirmacionModel> AsignaDispositvoAsync(ClienteGeneralDTO datos, CancellationToken ct)
        {
            RespuestaTextoConfirmacionModel respuestaConfirmacion = new RespuestaTextoConfirmacionModel();

            var url = $"{Configuracion.Config.UrlApiBase}{Configuracion.Config.AsignaDispositivo}";
            var respuesta = await requestService.PostAsync<ClienteGeneralDTO, ResultadoServicio<RespuestaTextoConfirmacionModel>>(url, datos, ct, Settings.Token);
            if (respuesta != null)
            {
                respuestaConfirmacion = respuesta.Dato;
            }

            return respuestaConfirmacion;
        }

        public async Task<ResultadoServicio<RespuestaTextoConfirmacionModel>> GeneraAccesoTemporalAsync(string correo, CancellationToken ct)
        {
            // The email is escaped before it is formatted into the URL, so '+' or '@' reach the query
            // intact.
            var operacion = $"{ string.Format(Configuracion.Config.GeneraAccesoTemporal, Uri.EscapeDataString(correo ?? ""))}";
            return await requestService.GetAsync<ResultadoServicio<RespuestaTextoConfirmacionModel>>($"{Configuracion.Config.UrlApiBase}{operacion}", ct, Settings.Token);
        }

        /// <summary>
        /// Reuses AccesoDatos as the request body, so its serialized fields make up the payload.
        /// </summary>
        public async Task<ResultadoServicio<RespuestaTextoConfirmacionModel>> ModificaContraseniaAsync(AccesoDatos datos, CancellationToken ct)
        {
            var url = $"{Configuracion.Config.UrlApiBase}{Configuracion.Config.ModificaContrasenia}";
            return await requestService.PostAsync<AccesoDatos, ResultadoServicio<RespuestaTextoConfirmacionModel>>(url, datos, ct, Settings.Token);
        }
    }
}
