/*
 * Stand-in for BradeLio's backend (REST API under UrlApiBase, token host under UrlAuthBase, report host
 * under UrlReporte, admin host under UrlAdmin) and for the Openpay card gateway. The routes are taken
 * from the app's own settings (config.json), so they cannot drift from what the services call.
 * Start: dotnet run --project stubs/Server [--urls http://127.0.0.1:PORT]
 * In-process: var app = Servidor.Iniciar(puerto); Servidor.Estado ...; await app.StopAsync();
 */
using BradeLio.Cliente.Helpers.Configuracion;
using BradeLio.Cliente.Models.Configuration;
using BradeLio.Cliente.Models.Services;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace BradeLio.Servidor
{
    /// <summary>
    /// Arranque del servidor sustituto, por consola o desde las pruebas.
    /// </summary>
    public static class Servidor
    {
        /// <summary>
        /// Estado del último servidor creado.
        /// </summary>
        public static Estado Estado { get; private set; }

        public static void Main(string[] args)
        {
            Crear(args).Run();
        }

        /// <summary>
        /// Crea el servidor con sus rutas y un estado nuevo (sembrado con los catálogos).
        /// </summary>
        public static WebApplication Crear(string[] args)
        {
            var builder = WebApplication.CreateBuilder(new WebApplicationOptions { Args = args, ContentRootPath = AppContext.BaseDirectory });
            var estado = new Estado();
            builder.Services.AddSingleton(estado);
            var app = builder.Build();
            Estado = estado;

            var rutas = new Rutas(app, estado);
            Cuenta.Mapear(rutas, estado);
            Clientes.Mapear(rutas, estado);
            FormasPago.Mapear(rutas, estado);
            Cartera.Mapear(rutas, estado);
            Alertas.Mapear(rutas, estado);
            Correos.Mapear(rutas, estado);
            Reportes.Mapear(rutas, estado);
            Siniestros.Mapear(rutas, estado);
            Catalogos.Mapear(rutas, estado);
            Ayuda.Mapear(rutas, estado);
            Openpay.Mapear(rutas, estado);
            return app;
        }

        /// <summary>
        /// Crea e inicia el servidor en 127.0.0.1 con el puerto dado.
        /// </summary>
        public static WebApplication Iniciar(int puerto)
        {
            var app = Crear(new[] { "--urls", $"http://127.0.0.1:{puerto}" });
            app.StartAsync().GetAwaiter().GetResult();
            return app;
        }
    }

    /// <summary>
    /// Una petición recibida: cuerpo, usuario del token y parámetros de la plantilla de la operación.
    /// </summary>
    public class Peticion
    {
        public HttpContext Contexto { get; set; }
        public string Plantilla { get; set; }
        public string CuerpoTexto { get; set; }
        public Usuario Usuario { get; set; }

        JObject cuerpo;
        public JObject Cuerpo => cuerpo ?? (cuerpo = string.IsNullOrWhiteSpace(CuerpoTexto) || !CuerpoTexto.TrimStart().StartsWith("{") ? new JObject() : JObject.Parse(CuerpoTexto));

        /// <summary>
        /// Valor del parámetro {indice} de la plantilla, buscado por el nombre que la plantilla le da.
        /// </summary>
        public string Parametro(int indice)
        {
            var consulta = Plantilla.Contains('?') ? Plantilla.Substring(Plantilla.IndexOf('?') + 1) : string.Empty;
            foreach (var par in consulta.Split('&'))
            {
                var partes = par.Split('=', 2);
                if (partes.Length == 2 && partes[1] == "{" + indice + "}")
                {
                    return Contexto.Request.Query[partes[0]].ToString();
                }
            }
            return string.Empty;
        }

        public System.Guid ParametroGuid(int indice)
        {
            return System.Guid.TryParse(Parametro(indice), out var guid) ? guid : System.Guid.Empty;
        }

        public string Texto(string nombre) => (string)Cuerpo[nombre];

        public Guid Guid(string nombre) => System.Guid.TryParse((string)Cuerpo[nombre], out var guid) ? guid : System.Guid.Empty;

        public int Entero(string nombre) => Cuerpo[nombre] == null || Cuerpo[nombre].Type == JTokenType.Null ? 0 : (int)Cuerpo[nombre];

        public bool Logico(string nombre) => Cuerpo[nombre] != null && Cuerpo[nombre].Type == JTokenType.Boolean && (bool)Cuerpo[nombre];

        public T Leer<T>() => Cuerpo.ToObject<T>();
    }

    /// <summary>
    /// Mapea cada operación de ConfigDTO a su ruta (la parte de ruta de su plantilla sobre su URL base).
    /// </summary>
    public class Rutas
    {
        readonly WebApplication app;
        readonly Estado estado;

        public Rutas(WebApplication app, Estado estado)
        {
            this.app = app;
            this.estado = estado;
        }

        public void Get(string clave, Func<Peticion, object> manejador, bool autorizado = true) => Mapear("GET", clave, manejador, autorizado);

        public void Post(string clave, Func<Peticion, object> manejador, bool autorizado = true) => Mapear("POST", clave, manejador, autorizado);

        /// <summary>
        /// Ruta de una operación: absoluta si su plantilla lo es; si no, sobre UrlReporte, UrlAdmin o UrlApiBase
        /// según la base con la que el código de la app la une.
        /// </summary>
        public static string Ruta(string clave)
        {
            var plantilla = Plantilla(clave).Split('?')[0];
            if (plantilla.StartsWith("http", StringComparison.OrdinalIgnoreCase))
            {
                return new Uri(plantilla).AbsolutePath;
            }
            var config = Configuracion.Config;
            var baseUrl = clave == nameof(ConfigDTO.SolicitaReporteCreditoConNip) ? config.UrlReporte
                        : clave == nameof(ConfigDTO.GraficaScoreCredito) ? config.UrlAdmin
                        : config.UrlApiBase;
            return new Uri(baseUrl).AbsolutePath + plantilla;
        }

        public static string Plantilla(string clave) => (string)typeof(ConfigDTO).GetProperty(clave).GetValue(Configuracion.Config);

        public void Mapear(string verbo, string clave, Func<Peticion, object> manejador, bool autorizado)
        {
            MapearRuta(verbo, Ruta(clave), Plantilla(clave), manejador, autorizado);
        }

        /// <summary>
        /// Mapea una ruta: lee el cuerpo, identifica al usuario del token (401 si la ruta lo exige y falta o venció)
        /// y atiende con el estado bloqueado.
        /// </summary>
        public void MapearRuta(string verbo, string ruta, string plantilla, Func<Peticion, object> manejador, bool autorizado)
        {
            app.MapMethods(ruta, new[] { verbo }, async (HttpContext contexto) =>
            {
                var peticion = new Peticion { Contexto = contexto, Plantilla = plantilla };
                using (var lector = new StreamReader(contexto.Request.Body))
                {
                    peticion.CuerpoTexto = await lector.ReadToEndAsync();
                }
                object respuesta;
                lock (estado)
                {
                    peticion.Usuario = estado.UsuarioDelToken(contexto.Request.Headers.Authorization.ToString());
                    if (autorizado && peticion.Usuario == null)
                    {
                        return Respuesta.Json(new { Message = "Authorization has been denied for this request." }, 401);
                    }
                    respuesta = manejador(peticion);
                }
                return respuesta as IResult ?? Respuesta.Json(respuesta);
            });
        }
    }

    /// <summary>
    /// Formas de respuesta: el envoltorio ResultadoServicio y JSON con Newtonsoft (respeta los JsonProperty de la app).
    /// </summary>
    public static class Respuesta
    {
        public static IResult Json(object valor, int estado = 200)
        {
            return Results.Content(JsonConvert.SerializeObject(valor), "application/json", System.Text.Encoding.UTF8, estado);
        }

        public static ResultadoServicio<T> Dato<T>(T dato, string mensaje = null)
        {
            return new ResultadoServicio<T> { Autenticado = true, ProcesoExitoso = true, Mensaje = mensaje, Dato = dato };
        }

        public static ResultadoServicio<T> Datos<T>(IEnumerable<T> datos, string mensaje = null)
        {
            return new ResultadoServicio<T> { Autenticado = true, ProcesoExitoso = true, Mensaje = mensaje, Datos = datos.ToList() };
        }

        /// <summary>
        /// Éxito sin datos: el mismo {ProcesoExitoso, Mensaje} en el envoltorio y en Dato.
        /// </summary>
        public static ResultadoServicio<object> Exito(string mensaje)
        {
            return new ResultadoServicio<object> { Autenticado = true, ProcesoExitoso = true, Mensaje = mensaje, Dato = new { ProcesoExitoso = true, Mensaje = mensaje } };
        }

        /// <summary>
        /// Falla de negocio: HTTP 200 con ProcesoExitoso false, el mensaje en el envoltorio y en Dato.
        /// </summary>
        public static ResultadoServicio<object> Falla(string mensaje)
        {
            return new ResultadoServicio<object> { Autenticado = true, ProcesoExitoso = false, Mensaje = mensaje, Dato = new { ProcesoExitoso = false, Mensaje = mensaje } };
        }
    }
}
