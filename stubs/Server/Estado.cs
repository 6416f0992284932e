/*
 * Stand-in for BradeLio's backend: the in-memory state (users, clients, services, tokens, sent codes)
 * and the catalogues, seeded from the plain data files in Datos/ (embedded as Datos.*.json).
 */
using BradeLio.Cliente.Droid.Dependencies;
using BradeLio.Cliente.Models.Enumerators;
using Newtonsoft.Json;

namespace BradeLio.Servidor
{
    /// <summary>
    /// Estado del servidor sustituto. Toda petición se atiende con el estado bloqueado (lock).
    /// </summary>
    public partial class Estado
    {
        public const int SegundosToken = 3600;

        public List<Plan> Planes { get; } = Cargar<List<Plan>>("planes");
        public List<Usuario> Usuarios { get; } = new List<Usuario>();
        public Dictionary<string, Sesion> Tokens { get; } = new Dictionary<string, Sesion>();
        public Dictionary<string, Guid> TokensRefresco { get; } = new Dictionary<string, Guid>();
        /// <summary>
        /// Códigos de activación vigentes: código → plan. No se embarca ninguno; una prueba los crea.
        /// </summary>
        public Dictionary<string, Guid> CodigosActivacion { get; } = new Dictionary<string, Guid>();
        /// <summary>
        /// Mensajes que el servicio real mandaría por SMS o correo (también se escriben en consola).
        /// </summary>
        public List<MensajeEnviado> MensajesEnviados { get; } = new List<MensajeEnviado>();

        readonly Random azar = new Random();
        readonly AESEncryption cifrado = new AESEncryption();

        /// <summary>
        /// Lee un archivo de datos incrustado (Datos/nombre.json).
        /// </summary>
        public static T Cargar<T>(string nombre)
        {
            using (var flujo = typeof(Estado).Assembly.GetManifestResourceStream($"Datos.{nombre}.json"))
            using (var lector = new StreamReader(flujo))
            {
                return JsonConvert.DeserializeObject<T>(lector.ReadToEnd());
            }
        }

        /// <summary>
        /// Valor (en texto) de una constante de la app, p. ej. Constante(typeof(ModulosSistemasPlanes), "GuidTarjetas").
        /// </summary>
        public static string Constante(Type tipo, string nombre)
        {
            var miembro = (object)tipo.GetField(nombre) ?? tipo.GetProperty(nombre);
            var valor = miembro is System.Reflection.FieldInfo campo ? campo.GetValue(null) : ((System.Reflection.PropertyInfo)miembro).GetValue(null);
            return valor.ToString();
        }

        /// <summary>
        /// Crea un código de activación que canjea el plan dado (sólo desde pruebas).
        /// </summary>
        public string CrearCodigoActivacion(Guid guidTipoPlan)
        {
            lock (this)
            {
                string codigo;
                do
                {
                    codigo = azar.Next(100000000, 999999999).ToString();
                }
                while (CodigosActivacion.ContainsKey(codigo));
                CodigosActivacion[codigo] = guidTipoPlan;
                return codigo;
            }
        }

        /// <summary>
        /// Último código enviado al teléfono dado (Tipo: "CodigoConfirmacion" o "ContraseniaProvisional").
        /// </summary>
        public string UltimoCodigo(string telefono, string tipo)
        {
            lock (this)
            {
                return MensajesEnviados.LastOrDefault(m => m.Destino == telefono && m.Tipo == tipo)?.Codigo;
            }
        }

        public string UltimoCodigoConfirmacion(string telefono) => UltimoCodigo(telefono, "CodigoConfirmacion");

        public string UltimaContraseniaProvisional(string telefono) => UltimoCodigo(telefono, "ContraseniaProvisional");

        /// <summary>
        /// Registra y escribe en consola un código que el servicio real mandaría por SMS.
        /// </summary>
        public void Enviar(string telefono, string tipo, string codigo, string texto)
        {
            MensajesEnviados.Add(new MensajeEnviado { Destino = telefono, Tipo = tipo, Codigo = codigo, Texto = texto, Fecha = DateTime.Now });
            Console.WriteLine($"[SMS a {telefono}] {texto}");
        }

        public string NuevoCodigo(int digitos)
        {
            var texto = string.Empty;
            for (int i = 0; i < digitos; i++)
            {
                texto += azar.Next(0, 10).ToString();
            }
            return texto;
        }

        public static string NuevoToken() => Convert.ToBase64String(Guid.NewGuid().ToByteArray().Concat(Guid.NewGuid().ToByteArray()).ToArray()).TrimEnd('=').Replace('+', '-').Replace('/', '_');

        public string Cifrar(string texto) => cifrado.Encrypt(texto);

        /// <summary>
        /// Descifra lo que la app cifró; null si no es un cifrado válido.
        /// </summary>
        public string Descifrar(string texto)
        {
            try
            {
                return cifrado.Decrypt(texto);
            }
            catch (Exception)
            {
                return null;
            }
        }

        public Usuario UsuarioPorTelefono(string telefono) => Usuarios.FirstOrDefault(u => u.Telefono == telefono);

        public Usuario UsuarioPorGuid(Guid guidUsuario) => Usuarios.FirstOrDefault(u => u.GuidUsuario == guidUsuario);

        public Usuario UsuarioPorCliente(Guid guidCliente) => Usuarios.FirstOrDefault(u => u.Cliente.GuidCliente == guidCliente);

        public Plan PlanPorGuid(Guid guidTipoPlan) => Planes.FirstOrDefault(p => p.GuidTipoPlan == guidTipoPlan);

        /// <summary>
        /// Usuario de un encabezado "Bearer token" vigente; null si falta, no existe o venció.
        /// </summary>
        public Usuario UsuarioDelToken(string encabezado)
        {
            var token = encabezado.StartsWith("Bearer ", StringComparison.OrdinalIgnoreCase) ? encabezado.Substring(7).Trim() : encabezado.Trim();
            return token.Length > 0 && Tokens.TryGetValue(token, out var sesion) && sesion.Expira > DateTime.UtcNow ? UsuarioPorGuid(sesion.GuidUsuario) : null;
        }

        public Sesion NuevaSesion(Usuario usuario)
        {
            var sesion = new Sesion { Token = NuevoToken(), TokenRefresco = NuevoToken(), GuidUsuario = usuario.GuidUsuario, Emitido = DateTime.UtcNow, Expira = DateTime.UtcNow.AddSeconds(SegundosToken) };
            Tokens[sesion.Token] = sesion;
            TokensRefresco[sesion.TokenRefresco] = usuario.GuidUsuario;
            return sesion;
        }
    }

    public class MensajeEnviado
    {
        public string Destino { get; set; }
        public string Tipo { get; set; }
        public string Codigo { get; set; }
        public string Texto { get; set; }
        public DateTime Fecha { get; set; }
    }

    public class Sesion
    {
        public string Token { get; set; }
        public string TokenRefresco { get; set; }
        public Guid GuidUsuario { get; set; }
        public DateTime Emitido { get; set; }
        public DateTime Expira { get; set; }
    }

    /// <summary>
    /// Un plan del catálogo (Datos/planes.json). Módulos y servicios nombran constantes de la app
    /// (ModulosSistemasPlanes, TiposServicios).
    /// </summary>
    public class Plan
    {
        public Guid GuidTipoPlan { get; set; }
        public string NombrePlan { get; set; }
        public string Descripcion { get; set; }
        public decimal Costo { get; set; }
        public bool Activo { get; set; }
        public List<string> Modulos { get; set; } = new List<string>();
        public List<ServicioPlan> ServiciosMonitoreados { get; set; } = new List<ServicioPlan>();
        public List<ServicioPlan> ServiciosIncluidos { get; set; } = new List<ServicioPlan>();

        public decimal CostoConIva => Math.Round(Costo * 1.16m, 2);

        /// <summary>
        /// Guids de los módulos del plan, en mayúsculas, como la app los busca.
        /// </summary>
        public string ModulosSistema => string.Join(",", Modulos.Select(m => Estado.Constante(typeof(ModulosSistemasPlanes), m).ToUpper()));

        /// <summary>
        /// El plan con la forma de PlanDTO.
        /// </summary>
        public object Dto(decimal? costo = null) => new { GuidTipoPlan, NombrePlan, Descripcion, Costo = costo ?? Costo, CostoConIva = costo.HasValue ? Math.Round(costo.Value * 1.16m, 2) : CostoConIva, Activo };
    }

    /// <summary>
    /// Servicio de un plan. Servicio nombra una constante de TiposServicios, o trae su propio Guid.
    /// </summary>
    public class ServicioPlan
    {
        public string Servicio { get; set; }
        public Guid Guid { get; set; }
        public string NombreServicio { get; set; }
        public string Descripcion { get; set; }
        public string Comentario { get; set; }
        public int Orden { get; set; }

        public Guid GuidServicio => string.IsNullOrEmpty(Servicio) ? Guid : System.Guid.Parse(Estado.Constante(typeof(TiposServicios), Servicio));
    }

    /// <summary>
    /// Un usuario de la app con su cliente y su servicio. Cada área agrega sus colecciones en su archivo (partial).
    /// </summary>
    public partial class Usuario
    {
        public Guid GuidUsuario { get; set; } = Guid.NewGuid();
        public string Telefono { get; set; }
        /// <summary>
        /// Contraseña en claro (descifrada); null mientras falta confirmar el registro.
        /// </summary>
        public string Contrasenia { get; set; }
        public string CodigoConfirmacion { get; set; }
        public bool ConfirmacionPendiente { get; set; }
        public string ContraseniaProvisional { get; set; }
        public string TokenCambioClave { get; set; }
        public string IdentificadorDispositivo { get; set; }
        public Guid GuidTerminosAceptados { get; set; }
        public Cliente Cliente { get; set; } = new Cliente();
        public Servicio Servicio { get; set; } = new Servicio();

        public string NombreUsuario => $"{Cliente.PrimerNombre} {Cliente.ApPaterno}".Trim();
    }

    /// <summary>
    /// Datos del cliente, con los nombres de ClienteGeneralDTO (se envían tal cual).
    /// </summary>
    public class Cliente
    {
        public Guid GuidCliente { get; set; } = Guid.NewGuid();
        public string PrimerNombre { get; set; }
        public string SegundoNombre { get; set; }
        public string ApPaterno { get; set; }
        public string ApMaterno { get; set; }
        public DateTime FechaNacimiento { get; set; }
        public string Rfc { get; set; }
        public string TelefonoCelular { get; set; }
        public string TelefonoCasa { get; set; }
        public string CorreoElectronico { get; set; }
        public string CalleNumero { get; set; }
        public string CodigoPostal { get; set; }
        public string Estado { get; set; }
        public string Ciudad { get; set; }
        public string Municipio { get; set; }
        public string Colonia { get; set; }
        public Guid GuidTipoPlan { get; set; }
        public bool EsPorCodigo { get; set; }
        public string CodigoActivacion { get; set; }
        public string ClaveOperacion { get; set; }
        public bool TieneClaveOperacion => !string.IsNullOrEmpty(ClaveOperacion);
        public bool DireccionCompleta => !string.IsNullOrEmpty(CalleNumero) && !string.IsNullOrEmpty(CodigoPostal) && !string.IsNullOrEmpty(Estado)
                                         && !string.IsNullOrEmpty(Municipio) && !string.IsNullOrEmpty(Colonia);
        public bool TieneIdentificaciones { get; set; }
        public bool TieneTarjetas { get; set; }
    }

    /// <summary>
    /// Servicio contratado (ClienteServicioDTO).
    /// </summary>
    public class Servicio
    {
        public Guid GuidClienteServicio { get; set; } = Guid.NewGuid();
        public Guid GuidTipoPlan { get; set; }
        public ServicioEstados ServicioEstado { get; set; }
        public TipoMovimientoPagar TipoActivacion { get; set; }
        public DateTime VigenciaInicial { get; set; }
        public DateTime VigenciaFinal { get; set; }
        public int IntentosPago { get; set; }
        public int DiaCorte { get; set; }
        public DateTime FechaCambioPlan { get; set; }
        public DateTime? FechaCanceloPlan { get; set; }

        /// <summary>
        /// Activa el plan por un mes desde hoy.
        /// </summary>
        public void Activar(Guid guidTipoPlan, TipoMovimientoPagar tipo)
        {
            GuidTipoPlan = guidTipoPlan;
            TipoActivacion = tipo;
            ServicioEstado = ServicioEstados.Vigente;
            VigenciaInicial = DateTime.Today;
            VigenciaFinal = DateTime.Today.AddMonths(1);
            DiaCorte = DateTime.Today.Day;
            FechaCambioPlan = DateTime.Now;
            FechaCanceloPlan = null;
            IntentosPago = 0;
        }
    }
}
