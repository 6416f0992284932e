/*
 * Stand-in for BradeLio's backend: the account area. Token host (password and refresh grants), plans and
 * activation codes, client registration and its confirmation code, forgotten password (provisional
 * password by SMS), password changes, device, terms and privacy policy.
 */
using BradeLio.Cliente.Models.Configuration;
using BradeLio.Cliente.Models.Enumerators;
using BradeLio.Cliente.Models.Objetos;
using BradeLio.Cliente.Models.Security;
using BradeLio.Cliente.Resources;
using BradeLio.Cliente.Helpers.Configuracion;
using Newtonsoft.Json.Linq;

namespace BradeLio.Servidor
{
    public partial class Estado
    {
        public TerminoCondicionDTO TerminosActuales { get; } = Cargar<TerminoCondicionDTO>("terminos");
        public AvisoPrivacidadDTO AvisoActual { get; } = Cargar<AvisoPrivacidadDTO>("aviso");
    }

    /// <summary>
    /// Cuenta: token, registro, contraseñas, dispositivo y términos.
    /// </summary>
    public static class Cuenta
    {
        public static void Mapear(Rutas rutas, Estado estado)
        {
            rutas.MapearRuta("POST", new Uri(Configuracion.Config.UrlAuthBase).AbsolutePath.TrimEnd('/') + "/token", string.Empty, p => Token(estado, p), false);

            rutas.Get(nameof(ConfigDTO.ObtenerPlanesActivos), p => Respuesta.Datos(estado.Planes.Where(x => x.Activo).Select(x => x.Dto())), false);
            rutas.Get(nameof(ConfigDTO.ObtenerPlanesMovil), p => Respuesta.Datos(estado.Planes.Where(x => x.Activo || x.GuidTipoPlan == p.ParametroGuid(0)).Select(x => x.Dto())), false);
            rutas.Get(nameof(ConfigDTO.ValidarCodigoActivacion), p => ValidarCodigoActivacion(estado, p), false);
            rutas.Post(nameof(ConfigDTO.RegistroCliente), p => RegistroCliente(estado, p), false);
            rutas.Post(nameof(ConfigDTO.ValidarClaveConfirmacion), p => ValidarClaveConfirmacion(estado, p), false);
            rutas.Get(nameof(ConfigDTO.GenerarNuevoCodigo), p => GenerarNuevoCodigo(estado, p), false);
            rutas.Get(nameof(ConfigDTO.GeneraAccesoTemporal), p => GeneraAccesoTemporal(estado, p), false);
            rutas.Post(nameof(ConfigDTO.ModificaContrasenia), p => ModificaContrasenia(estado, p), false);
            rutas.Post(nameof(ConfigDTO.EditarContrasenia), p => EditarContrasenia(estado, p));
            rutas.Get(nameof(ConfigDTO.ObtenerUsuario), p => ObtenerUsuario(estado, p));
            rutas.Post(nameof(ConfigDTO.AsignaDispositivo), p => AsignaDispositivo(p));

            rutas.Get(nameof(ConfigDTO.ConsultaTerminosActuales), p => Respuesta.Dato(estado.TerminosActuales), false);
            rutas.Get(nameof(ConfigDTO.ConsultaPoliticasActuales), p => Respuesta.Dato(estado.AvisoActual), false);
            rutas.Post(nameof(ConfigDTO.AceptarTerminos), p => AceptarTerminos(estado, p));
        }

        /// <summary>
        /// Error del servidor de tokens: 400 {error, error_description}.
        /// </summary>
        static IResult ErrorToken(string descripcion, string error = "invalid_grant")
        {
            return Respuesta.Json(new { error, error_description = descripcion }, 400);
        }

        /// <summary>
        /// Campos del formulario tal como llegan: la app no escapa los valores (el Base64 trae '+').
        /// </summary>
        static Dictionary<string, string> Formulario(string cuerpo)
        {
            var campos = new Dictionary<string, string>();
            foreach (var par in (cuerpo ?? string.Empty).Split('&', StringSplitOptions.RemoveEmptyEntries))
            {
                var partes = par.Split('=', 2);
                campos[Uri.UnescapeDataString(partes[0])] = partes.Length > 1 ? Uri.UnescapeDataString(partes[1]) : string.Empty;
            }
            return campos;
        }

        static object Token(Estado estado, Peticion p)
        {
            var campos = Formulario(p.CuerpoTexto);
            campos.TryGetValue("grant_type", out var tipo);
            Usuario usuario;
            if (tipo == "password")
            {
                campos.TryGetValue("username", out var telefono);
                campos.TryGetValue("password", out var cifrada);
                usuario = estado.UsuarioPorTelefono(telefono);
                var contrasenia = estado.Descifrar(cifrada ?? string.Empty);
                if (usuario == null || string.IsNullOrEmpty(contrasenia))
                {
                    return ErrorToken("El usuario o la contraseña son incorrectos.");
                }
                if (usuario.ContraseniaProvisional != null && contrasenia == usuario.ContraseniaProvisional)
                {
                    usuario.TokenCambioClave = Estado.NuevoToken();
                }
                else if (contrasenia == usuario.Contrasenia)
                {
                    usuario.ContraseniaProvisional = null;
                    usuario.TokenCambioClave = null;
                }
                else
                {
                    return ErrorToken("El usuario o la contraseña son incorrectos.");
                }
            }
            else if (tipo == "refresh_token")
            {
                campos.TryGetValue("refresh_token", out var refresco);
                usuario = refresco != null && estado.TokensRefresco.TryGetValue(refresco, out var guidUsuario) ? estado.UsuarioPorGuid(guidUsuario) : null;
                if (usuario == null)
                {
                    return ErrorToken("La sesión no es válida, vuelve a ingresar.");
                }
            }
            else
            {
                return ErrorToken("Tipo de acceso no soportado.", "unsupported_grant_type");
            }
            return AccesoDatos(estado, usuario, estado.NuevaSesion(usuario));
        }

        /// <summary>
        /// Respuesta del servidor de tokens, calculada del usuario.
        /// </summary>
        public static AccesoDatos AccesoDatos(Estado estado, Usuario usuario, Sesion sesion)
        {
            var plan = estado.PlanPorGuid(usuario.Servicio.GuidTipoPlan);
            return new AccesoDatos
            {
                AccessToken = sesion.Token,
                TokenType = "bearer",
                ExpiresIn = Estado.SegundosToken,
                RefreshToken = sesion.TokenRefresco,
                ClientId = "BradeLioCliente",
                UserName = usuario.Telefono,
                Rol = "Cliente",
                Issued = sesion.Emitido,
                Expires = sesion.Expira,
                NombreUsuario = usuario.NombreUsuario,
                Cliente = usuario.Cliente.GuidCliente,
                TipoPlan = usuario.Servicio.GuidTipoPlan,
                GuidUsuario = usuario.GuidUsuario,
                RequiereCambioClave = usuario.TokenCambioClave != null ? "1" : "0",
                TokenCambioClave = usuario.TokenCambioClave,
                RequiereConfirmacion = usuario.ConfirmacionPendiente ? 1 : 0,
                TotalNotificaciones = usuario.TotalNotificacionesNuevas,
                DispositivoAsignado = usuario.IdentificadorDispositivo != null ? "1" : "0",
                IdentificadorDispositivo = usuario.IdentificadorDispositivo,
                EstadoServicio = usuario.Servicio.ServicioEstado,
                TipoActivacion = usuario.Servicio.TipoActivacion,
                CorreoElectronicoPrincipal = usuario.Cliente.CorreoElectronico,
                ModulosSistemaPlanes = plan?.ModulosSistema ?? string.Empty,
                Terminos = estado.TerminosActuales.GuidTerminoCondicion,
                AceptoTerminos = usuario.GuidTerminosAceptados == estado.TerminosActuales.GuidTerminoCondicion
            };
        }

        static object ValidarCodigoActivacion(Estado estado, Peticion p)
        {
            var plan = estado.CodigosActivacion.TryGetValue(p.Parametro(0), out var guidTipoPlan) ? estado.PlanPorGuid(guidTipoPlan) : null;
            return plan == null ? Respuesta.Falla("El código de activación no es válido.") : Respuesta.Dato(plan.Dto(0));
        }

        /// <summary>
        /// Registro de un cliente: por código de activación (se canjea) o por tarjeta (se cobra el plan en Openpay).
        /// </summary>
        static object RegistroCliente(Estado estado, Peticion p)
        {
            var telefono = p.Texto("TelefonoCelular");
            if (string.IsNullOrEmpty(telefono))
            {
                return Respuesta.Falla("Captura tu número de teléfono celular.");
            }
            if (estado.UsuarioPorTelefono(telefono) != null)
            {
                return Respuesta.Falla(AppResources.ConstanteTelefonoExistente);
            }
            var codigo = p.Texto("CodigoActivacion");
            var porCodigo = p.Logico("EsPorCodigo") || !string.IsNullOrEmpty(codigo);
            Plan plan;
            if (porCodigo)
            {
                plan = codigo != null && estado.CodigosActivacion.TryGetValue(codigo, out var guidPlanCodigo) ? estado.PlanPorGuid(guidPlanCodigo) : null;
                if (plan == null)
                {
                    return Respuesta.Falla("El código de activación no es válido.");
                }
            }
            else
            {
                plan = estado.PlanPorGuid(p.Guid("GuidTipoPlan"));
                if (plan == null || !plan.Activo)
                {
                    return Respuesta.Falla("Selecciona un plan.");
                }
                var error = Openpay.Cobrar(estado, p.Texto("TokenFormaPagoId"), plan.CostoConIva, "Plan " + plan.NombrePlan);
                if (error != null)
                {
                    return Respuesta.Falla(error);
                }
            }

            var usuario = new Usuario { Telefono = telefono, ConfirmacionPendiente = true, GuidTerminosAceptados = estado.TerminosActuales.GuidTerminoCondicion };
            var cliente = usuario.Cliente;
            cliente.TelefonoCelular = telefono;
            cliente.PrimerNombre = p.Texto("PrimerNombre") ?? p.Texto("Nombre");
            cliente.SegundoNombre = p.Texto("SegundoNombre");
            cliente.ApPaterno = p.Texto("ApPaterno") ?? p.Texto("ApellidoPaterno");
            cliente.ApMaterno = p.Texto("ApMaterno") ?? p.Texto("ApellidoMaterno");
            cliente.CorreoElectronico = p.Texto("CorreoElectronico") ?? p.Texto("CorreoElectronicoPrincipal") ?? p.Texto("Correo");
            if (DateTime.TryParse((string)p.Cuerpo["FechaNacimiento"], out var nacimiento))
            {
                cliente.FechaNacimiento = nacimiento;
            }
            cliente.GuidTipoPlan = plan.GuidTipoPlan;
            cliente.EsPorCodigo = porCodigo;
            cliente.CodigoActivacion = porCodigo ? codigo : null;
            usuario.Servicio.Activar(plan.GuidTipoPlan, porCodigo ? TipoMovimientoPagar.Codigo : TipoMovimientoPagar.Tarjeta);
            if (porCodigo)
            {
                estado.CodigosActivacion.Remove(codigo);
            }
            else
            {
                FormasPago.Agregar(estado, usuario, p.Texto("TokenFormaPagoId"), p.Texto("NombreCompletoTarjeta"), true);
            }
            estado.Usuarios.Add(usuario);
            EnviarCodigoConfirmacion(estado, usuario);

            var dato = (JObject)p.Cuerpo.DeepClone();
            dato["GuidUsuario"] = usuario.GuidUsuario;
            dato["GuidCliente"] = cliente.GuidCliente;
            dato["GuidTipoPlan"] = plan.GuidTipoPlan;
            return Respuesta.Dato(dato, "Registro exitoso. Te enviamos un código de confirmación por SMS.");
        }

        static void EnviarCodigoConfirmacion(Estado estado, Usuario usuario)
        {
            usuario.CodigoConfirmacion = estado.NuevoCodigo(6);
            estado.Enviar(usuario.Telefono, "CodigoConfirmacion", usuario.CodigoConfirmacion, $"BradeLio: tu código de confirmación es {usuario.CodigoConfirmacion}");
        }

        static object ValidarClaveConfirmacion(Estado estado, Peticion p)
        {
            var usuario = estado.UsuarioPorGuid(p.Guid("GuidUsuario"));
            if (usuario == null || !usuario.ConfirmacionPendiente)
            {
                return Respuesta.Falla("No hay un registro pendiente de confirmar.");
            }
            if (p.Texto("TextoConfirmacion") != usuario.CodigoConfirmacion)
            {
                return Respuesta.Falla("El código de confirmación es incorrecto.");
            }
            var contrasenia = estado.Descifrar(p.Texto("Contrasenia") ?? string.Empty);
            if (string.IsNullOrEmpty(contrasenia))
            {
                return Respuesta.Falla("Captura una contraseña válida.");
            }
            usuario.Contrasenia = contrasenia;
            usuario.ConfirmacionPendiente = false;
            usuario.CodigoConfirmacion = null;
            usuario.Notificar("Bienvenido a BradeLio. Tu plan ya está activo.");
            return Respuesta.Exito("Tu cuenta ha sido confirmada.");
        }

        static object GenerarNuevoCodigo(Estado estado, Peticion p)
        {
            var usuario = estado.UsuarioPorGuid(p.ParametroGuid(0));
            if (usuario == null || !usuario.ConfirmacionPendiente)
            {
                return Respuesta.Falla("No hay un registro pendiente de confirmar.");
            }
            EnviarCodigoConfirmacion(estado, usuario);
            return Respuesta.Exito("Te enviamos un nuevo código de confirmación por SMS.");
        }

        static object GeneraAccesoTemporal(Estado estado, Peticion p)
        {
            var usuario = estado.UsuarioPorTelefono(p.Parametro(0));
            if (usuario == null || usuario.ConfirmacionPendiente)
            {
                return Respuesta.Falla("El número de teléfono no está registrado.");
            }
            usuario.ContraseniaProvisional = estado.NuevoCodigo(8);
            estado.Enviar(usuario.Telefono, "ContraseniaProvisional", usuario.ContraseniaProvisional, $"BradeLio: tu contraseña provisional es {usuario.ContraseniaProvisional}");
            return Respuesta.Exito("Te enviamos una contraseña provisional por SMS.");
        }

        /// <summary>
        /// Nueva contraseña tras el acceso provisional: llega sin encabezado, con el AccesoDatos completo en el cuerpo.
        /// </summary>
        static object ModificaContrasenia(Estado estado, Peticion p)
        {
            var usuario = estado.UsuarioDelToken(p.Texto("access_token") ?? string.Empty);
            var tokenCambio = p.Texto("TokenCambioClave");
            if (usuario == null || usuario.TokenCambioClave == null || usuario.TokenCambioClave != tokenCambio)
            {
                return Respuesta.Falla("Tu acceso provisional no es válido, solicita una nueva contraseña provisional.");
            }
            var nueva = estado.Descifrar(p.Texto("ContraseniaNueva") ?? string.Empty);
            if (string.IsNullOrEmpty(nueva))
            {
                return Respuesta.Falla("Captura una contraseña válida.");
            }
            usuario.Contrasenia = nueva;
            usuario.ContraseniaProvisional = null;
            usuario.TokenCambioClave = null;
            return Respuesta.Exito("Tu contraseña ha sido actualizada.");
        }

        static object EditarContrasenia(Estado estado, Peticion p)
        {
            var usuario = p.Usuario;
            if (estado.Descifrar(p.Texto("Contrasenia") ?? string.Empty) != usuario.Contrasenia)
            {
                return Respuesta.Falla("La contraseña actual es incorrecta.");
            }
            var nueva = estado.Descifrar(p.Texto("NuevaContrasenia") ?? string.Empty);
            if (string.IsNullOrEmpty(nueva))
            {
                return Respuesta.Falla("Captura una contraseña válida.");
            }
            if (nueva != estado.Descifrar(p.Texto("ConfirmarNuevaContrasenia") ?? string.Empty))
            {
                return Respuesta.Falla("Las contraseñas no coinciden.");
            }
            usuario.Contrasenia = nueva;
            return Respuesta.Exito("Tu contraseña ha sido modificada.");
        }

        static object ObtenerUsuario(Estado estado, Peticion p)
        {
            var usuario = estado.UsuarioPorGuid(p.ParametroGuid(0));
            if (usuario == null || usuario != p.Usuario)
            {
                return Respuesta.Falla("El usuario no existe.");
            }
            return Respuesta.Dato(new { usuario.GuidUsuario, usuario.Cliente.GuidCliente, UserName = usuario.Telefono, usuario.NombreUsuario, CorreoElectronico = usuario.Cliente.CorreoElectronico });
        }

        /// <summary>
        /// Guarda el dispositivo: el primer campo del cuerpo cuyo nombre habla de dispositivo (vacío si no viene).
        /// </summary>
        static object AsignaDispositivo(Peticion p)
        {
            var campo = p.Cuerpo.Properties().FirstOrDefault(x => x.Name.Contains("Dispositivo", StringComparison.OrdinalIgnoreCase) && x.Value.Type == JTokenType.String);
            p.Usuario.IdentificadorDispositivo = (string)campo?.Value ?? string.Empty;
            return Respuesta.Exito("Dispositivo asignado.");
        }

        static object AceptarTerminos(Estado estado, Peticion p)
        {
            if (p.Guid("GuidTerminos") != estado.TerminosActuales.GuidTerminoCondicion)
            {
                return Respuesta.Falla("Los términos y condiciones ya no están vigentes.");
            }
            p.Usuario.GuidTerminosAceptados = estado.TerminosActuales.GuidTerminoCondicion;
            return Respuesta.Exito("Términos y condiciones aceptados.");
        }
    }
}
