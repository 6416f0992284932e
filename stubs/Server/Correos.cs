/*
 * Stand-in for BradeLio's backend: the e-mail accounts area (Principal from sign-up, Alternativa, up to three
 * Adicional) and the breach monitoring of those e-mails (no breach is found unless a test adds one).
 */
using System.Text;
using System.Text.RegularExpressions;
using BradeLio.Cliente.Helpers.Configuracion;
using BradeLio.Cliente.Models.Configuration;
using BradeLio.Cliente.Models.Enumerators;
using BradeLio.Cliente.Models.Objetos;

namespace BradeLio.Servidor
{
    public partial class Usuario
    {
        readonly List<CuentaCorreo> correos = new List<CuentaCorreo>();

        /// <summary>
        /// Cuentas de correo; la principal (del registro) y la alternativa existen siempre.
        /// </summary>
        public List<CuentaCorreo> Correos
        {
            get
            {
                if (correos.Count == 0)
                {
                    correos.Add(new CuentaCorreo { GuidCliente = Cliente.GuidCliente, DireccionCorreo = Cliente.CorreoElectronico, Descripcion = "Correo principal", TipoCorreo = TiposCorreoElectronico.Principal });
                    correos.Add(new CuentaCorreo { GuidCliente = Cliente.GuidCliente, DireccionCorreo = string.Empty, Descripcion = "Correo alternativo", TipoCorreo = TiposCorreoElectronico.Alternativa });
                }
                return correos;
            }
        }

        /// <summary>
        /// Filtraciones encontradas por elemento monitoreado (correo): las agrega una prueba.
        /// </summary>
        public Dictionary<string, List<CorreoBreacheDTO>> Filtraciones { get; } = new Dictionary<string, List<CorreoBreacheDTO>>(StringComparer.OrdinalIgnoreCase);
    }

    /// <summary>
    /// Cuenta de correo (CorreoElectronicoDTO).
    /// </summary>
    public class CuentaCorreo
    {
        public Guid GuidCorreoElectronico { get; set; } = Guid.NewGuid();
        public string DireccionCorreo { get; set; }
        public string Descripcion { get; set; }
        public Guid GuidCliente { get; set; }
        public TiposCorreoElectronico TipoCorreo { get; set; }
        public Guid GuidResultado { get; set; } = Guid.NewGuid();
        public DateTime FechaCreacion { get; set; } = DateTime.Now;
    }

    /// <summary>
    /// Cuentas de correo y monitoreo.
    /// </summary>
    public static class Correos
    {
        public const int MaximoAdicionales = 3;

        public static void Mapear(Rutas rutas, Estado estado)
        {
            rutas.Get(nameof(ConfigDTO.ObtenerCuentasCorreo), p => Clientes.Propio(p, p.ParametroGuid(0)) ? Respuesta.Datos(p.Usuario.Correos) : Respuesta.Falla("El cliente no existe."));
            rutas.Post(nameof(ConfigDTO.CrearCuenta), p => Guardar(p, true));
            rutas.Post(nameof(ConfigDTO.EditarCuenta), p => Guardar(p, false));
            rutas.Post(nameof(ConfigDTO.EliminarCuenta), p =>
            {
                var cuenta = p.Usuario.Correos.FirstOrDefault(c => c.GuidCorreoElectronico == p.Guid("GuidCorreoElectronico"));
                if (cuenta == null || cuenta.TipoCorreo != TiposCorreoElectronico.Adicional)
                {
                    return Respuesta.Falla("Sólo puedes eliminar cuentas adicionales.");
                }
                p.Usuario.Correos.Remove(cuenta);
                return Respuesta.Exito("Cuenta eliminada.");
            });
            rutas.Get(nameof(ConfigDTO.ObtieneResultadosComprometidosCliente), p => Clientes.Propio(p, p.ParametroGuid(0))
                ? Respuesta.Datos(p.Usuario.Correos.Where(c => !string.IsNullOrEmpty(c.DireccionCorreo))
                    .Select(c => Verificado(p.Usuario, c.DireccionCorreo, TipoObjetoMonitoreo.Correo, c.GuidResultado, c.GuidCorreoElectronico, c.FechaCreacion))
                    .Concat(p.Usuario.Tarjetas.Select(t => (string)t["NumeroTarjetaMask"]).Where(m => !string.IsNullOrEmpty(m))
                    .Select(m => Verificado(p.Usuario, m, TipoObjetoMonitoreo.Tarjeta, Guid.Empty, Guid.Empty, DateTime.Now))))
                : Respuesta.Falla("El cliente no existe."));
        }

        /// <summary>
        /// Resultado del monitoreo de un correo o una tarjeta: las filtraciones conocidas de ese dato.
        /// </summary>
        static CorreoVerificadoDTO Verificado(Usuario usuario, string elemento, TipoObjetoMonitoreo tipo, Guid guidResultado, Guid guidCiberAlarma, DateTime fecha)
        {
            var filtraciones = usuario.Filtraciones.TryGetValue(elemento, out var lista) ? lista : new List<CorreoBreacheDTO>();
            return new CorreoVerificadoDTO
            {
                CiberAlarmaResultadoMonitoreo = new CiberAlarmaCorreoDTO { GuidResultado = guidResultado, GuidClienteCiberAlarma = guidCiberAlarma, ElementoConsultado = elemento, FechaCreacion = fecha, EsAlertado = filtraciones.Count > 0, TipoElemento = tipo },
                ListaResultados = filtraciones
            };
        }

        static bool CorreoValido(string correo)
        {
            var patron = Encoding.UTF8.GetString(Convert.FromBase64String(Configuracion.Config.EmailValidatorLiteral));
            return !string.IsNullOrEmpty(correo) && Regex.IsMatch(correo, patron, RegexOptions.IgnoreCase);
        }

        static object Guardar(Peticion p, bool nueva)
        {
            var direccion = p.Texto("DireccionCorreo")?.Trim();
            if (!CorreoValido(direccion))
            {
                return Respuesta.Falla("El correo electrónico no es válido.");
            }
            var correos = p.Usuario.Correos;
            var cuenta = nueva ? new CuentaCorreo { GuidCliente = p.Usuario.Cliente.GuidCliente, TipoCorreo = TiposCorreoElectronico.Adicional }
                               : correos.FirstOrDefault(c => c.GuidCorreoElectronico == p.Guid("GuidCorreoElectronico"));
            if (cuenta == null)
            {
                return Respuesta.Falla("La cuenta no existe.");
            }
            if (correos.Any(c => c != cuenta && string.Equals(c.DireccionCorreo, direccion, StringComparison.OrdinalIgnoreCase)))
            {
                return Respuesta.Falla("El correo ya está registrado.");
            }
            if (nueva)
            {
                if (correos.Count(c => c.TipoCorreo == TiposCorreoElectronico.Adicional) >= MaximoAdicionales)
                {
                    return Respuesta.Falla($"Puedes registrar hasta {MaximoAdicionales} cuentas adicionales.");
                }
                correos.Add(cuenta);
            }
            cuenta.DireccionCorreo = direccion;
            cuenta.Descripcion = p.Texto("Descripcion") ?? cuenta.Descripcion;
            if (cuenta.TipoCorreo == TiposCorreoElectronico.Principal)
            {
                p.Usuario.Cliente.CorreoElectronico = direccion;
            }
            return Respuesta.Exito(nueva ? "Cuenta agregada." : "Cuenta actualizada.");
        }
    }
}
