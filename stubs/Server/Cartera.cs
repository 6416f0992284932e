/*
 * Stand-in for BradeLio's backend: the wallet area. Identifications and cards (ContenidoCarteraDTO, kept as
 * sent plus the display fields the server computes), item reports and the stolen-wallet status.
 * Identification type names come from Datos/tiposidentificacion.json ("Constante" names a TipoIdentificacion member).
 */
using BradeLio.Cliente.Models.Configuration;
using BradeLio.Cliente.Models.Enumerators;
using Newtonsoft.Json.Linq;

namespace BradeLio.Servidor
{
    public partial class Estado
    {
        public Dictionary<Guid, string> TiposIdentificacion { get; } = Cargar<JArray>("tiposidentificacion")
            .ToDictionary(t => Guid.Parse(Constante(typeof(TipoIdentificacion), (string)t["Constante"])), t => (string)t["Nombre"]);
    }

    public partial class Usuario
    {
        public List<JObject> Identificaciones { get; } = new List<JObject>();
        public List<JObject> Tarjetas { get; } = new List<JObject>();
        public bool EstatusRoboCartera { get; set; }
    }

    /// <summary>
    /// Mi cartera: identificaciones y tarjetas.
    /// </summary>
    public static class Cartera
    {
        const string LlaveIdentificacion = "GuidClienteIdentificacion";
        const string LlaveTarjeta = "GuidClienteTarjeta";
        static readonly Guid TipoAlertaReporte = Guid.Parse("e5263ea3-6e2d-4202-b7d0-2f592dca79fd");

        public static void Mapear(Rutas rutas, Estado estado)
        {
            rutas.Get(nameof(ConfigDTO.ObtieneIdentificaciones), p => Listar(p, p.Usuario?.Identificaciones));
            rutas.Post(nameof(ConfigDTO.AgregarIdentificacion), p => Agregar(estado, p, p.Usuario.Identificaciones, LlaveIdentificacion));
            rutas.Post(nameof(ConfigDTO.ActualizaIdentificacionCliente), p => Actualizar(estado, p, p.Usuario.Identificaciones, LlaveIdentificacion));
            rutas.Post(nameof(ConfigDTO.EliminarIdentificacion), p => Eliminar(p, p.Usuario.Identificaciones, LlaveIdentificacion));
            rutas.Post(nameof(ConfigDTO.ReportarIdentificacion), p => ReportarElemento(estado, p));
            rutas.Get(nameof(ConfigDTO.ObtieneTarjetas), p => Listar(p, p.Usuario?.Tarjetas));
            rutas.Post(nameof(ConfigDTO.AgregarTarjeta), p => Agregar(estado, p, p.Usuario.Tarjetas, LlaveTarjeta));
            rutas.Post(nameof(ConfigDTO.ActualizaTarjeta), p => Actualizar(estado, p, p.Usuario.Tarjetas, LlaveTarjeta));
            rutas.Post(nameof(ConfigDTO.EliminarTarjeta), p => Eliminar(p, p.Usuario.Tarjetas, LlaveTarjeta));
            rutas.Post(nameof(ConfigDTO.ReportarTarjeta), p => ReportarElemento(estado, p));
            rutas.Post(nameof(ConfigDTO.ReportarCartera), p => ReportarCartera(estado, p));
            rutas.Post(nameof(ConfigDTO.RecuperaCartera), p => CambiarCartera(p, false));
            rutas.Post(nameof(ConfigDTO.NuevaCartera), p => CambiarCartera(p, true));
        }

        /// <summary>
        /// Con estaEnCartera=true solo los elementos que están en la cartera; si no, todos.
        /// </summary>
        static object Listar(Peticion p, List<JObject> elementos)
        {
            var soloCartera = bool.TryParse(p.Parametro(1), out var enCartera) && enCartera;
            return Clientes.Propio(p, p.ParametroGuid(0))
                ? Respuesta.Dato(new { p.Usuario.EstatusRoboCartera, Identificaciones = elementos.Where(e => !soloCartera || (e["EstaEnCartera"]?.Type == JTokenType.Boolean && (bool)e["EstaEnCartera"])) })
                : Respuesta.Falla("El cliente no existe.");
        }

        static Guid Llave(JObject elemento, string llave) => Guid.TryParse((string)elemento[llave], out var guid) ? guid : Guid.Empty;

        static DateTime? Fecha(JToken valor) => valor == null || valor.Type == JTokenType.Null ? null : (DateTime?)valor.ToObject<DateTime>();

        /// <summary>
        /// Vigente, Vencido o ProximoAVencer (30 días) según la fecha de vencimiento.
        /// </summary>
        static int Estatus(DateTime? vence)
        {
            return vence == null ? (int)EstatusIdentificacion.Vigente
                 : vence.Value.Date < DateTime.Today ? (int)EstatusIdentificacion.Vencido
                 : vence.Value.Date <= DateTime.Today.AddDays(30) ? (int)EstatusIdentificacion.ProximoAVencer
                 : (int)EstatusIdentificacion.Vigente;
        }

        /// <summary>
        /// Copia lo enviado y calcula los campos que muestra la app.
        /// </summary>
        static JObject Completar(Estado estado, Usuario usuario, JObject enviado, string llave)
        {
            var elemento = (JObject)enviado.DeepClone();
            elemento["GuidCliente"] = usuario.Cliente.GuidCliente;
            elemento["FechaActualizacion"] = DateTime.Now;
            if (llave == LlaveIdentificacion)
            {
                var tipo = Guid.TryParse((string)elemento["GuidTipoIdentificacion"], out var guidTipo) ? guidTipo : Guid.Empty;
                if (tipo != TipoIdentificacion.GuidOtro || string.IsNullOrEmpty((string)elemento["NombreTipoIdentificacion"]))
                {
                    elemento["NombreTipoIdentificacion"] = estado.TiposIdentificacion.TryGetValue(tipo, out var nombre) ? nombre : null;
                }
                var permanente = elemento["EsPermanente"]?.Type == JTokenType.Boolean && (bool)elemento["EsPermanente"];
                elemento["EstatusIdentificacion"] = Estatus(permanente ? null : Fecha(elemento["VigenciaFinal"]));
            }
            else
            {
                var numero = new string(((string)elemento["NumeroTarjeta"] ?? string.Empty).Where(char.IsDigit).ToArray());
                if (numero.Length >= 4)
                {
                    elemento["CuatroDigitos"] = numero.Substring(numero.Length - 4);
                    elemento["NumeroTarjetaMask"] = "**** **** **** " + numero.Substring(numero.Length - 4);
                    var marca = Openpay.Marca(numero);
                    elemento["Brand"] = (int)(marca == "visa" ? TipoBrand.VISA : marca == "mastercard" ? TipoBrand.MASTERCARD : marca == "american_express" ? TipoBrand.AMEX : TipoBrand.OTRO);
                }
                DateTime? vence = int.TryParse((string)elemento["MesVigencia"], out var mes) && mes >= 1 && mes <= 12 && int.TryParse((string)elemento["AnioVigencia"], out var anio)
                    ? new DateTime(anio < 100 ? 2000 + anio : anio, mes, 1).AddMonths(1).AddDays(-1)
                    : (DateTime?)null;
                elemento["Estado"] = Estatus(vence);
                var banco = estado.Bancos.FirstOrDefault(b => b.GuidBancosTarjeta.ToString() == (string)elemento["GuidBancosTarjeta"]);
                elemento["BancoTarjeta"] = banco == null ? null : JObject.FromObject(banco);
            }
            return elemento;
        }

        static void ActualizarIndicadores(Usuario usuario)
        {
            usuario.Cliente.TieneIdentificaciones = usuario.Identificaciones.Count > 0;
            usuario.Cliente.TieneTarjetas = usuario.Tarjetas.Count > 0;
        }

        static object Agregar(Estado estado, Peticion p, List<JObject> elementos, string llave)
        {
            if (!Clientes.Propio(p, p.Guid("GuidCliente")))
            {
                return Respuesta.Falla("El cliente no existe.");
            }
            var guid = Llave(p.Cuerpo, llave);
            if (guid == Guid.Empty)
            {
                p.Cuerpo[llave] = guid = Guid.NewGuid();
            }
            if (elementos.Any(e => Llave(e, llave) == guid))
            {
                return Respuesta.Falla("El elemento ya existe.");
            }
            if (llave == LlaveIdentificacion ? string.IsNullOrWhiteSpace(p.Texto("FolioIdentificacion")) : (p.Texto("NumeroTarjeta") ?? string.Empty).Count(char.IsDigit) < 4)
            {
                return Respuesta.Falla(llave == LlaveIdentificacion ? "Captura el folio de tu identificación." : "Captura el número de tu tarjeta.");
            }
            var elemento = Completar(estado, p.Usuario, p.Cuerpo, llave);
            elemento["FechaCreacion"] = DateTime.Now;
            elementos.Add(elemento);
            ActualizarIndicadores(p.Usuario);
            return Respuesta.Dato(elemento, "Se agregó a tu cartera.");
        }

        static object Actualizar(Estado estado, Peticion p, List<JObject> elementos, string llave)
        {
            var indice = elementos.FindIndex(e => Llave(e, llave) == Llave(p.Cuerpo, llave));
            if (indice < 0)
            {
                return Respuesta.Falla("El elemento no existe.");
            }
            var elemento = Completar(estado, p.Usuario, p.Cuerpo, llave);
            elemento["FechaCreacion"] = elementos[indice]["FechaCreacion"];
            elementos[indice] = elemento;
            return Respuesta.Dato(elemento, "Información actualizada.");
        }

        static object Eliminar(Peticion p, List<JObject> elementos, string llave)
        {
            if (elementos.RemoveAll(e => Llave(e, llave) == Llave(p.Cuerpo, llave)) == 0)
            {
                return Respuesta.Falla("El elemento no existe.");
            }
            ActualizarIndicadores(p.Usuario);
            return Respuesta.Exito("Se eliminó de tu cartera.");
        }

        /// <summary>
        /// Alerta de robo o extravío para el cliente.
        /// </summary>
        static void Alertar(Estado estado, Usuario usuario, string descripcion)
        {
            usuario.Alertas.Add(estado.NuevaAlerta(usuario, TipoAlertaReporte, descripcion));
        }

        static void Reportar(JObject elemento, int tipoIncidente)
        {
            elemento["TipoIncidente"] = tipoIncidente;
            elemento["EsReportada"] = true;
            elemento["FechaActualizacion"] = DateTime.Now;
        }

        static object ReportarElemento(Estado estado, Peticion p)
        {
            var tipoIncidente = p.Entero("TipoIncidente");
            if (tipoIncidente != (int)TipoIncidente.Robo && tipoIncidente != (int)TipoIncidente.Extravio)
            {
                return Respuesta.Falla("Indica si fue robo o extravío.");
            }
            var elemento = p.Usuario.Identificaciones.FirstOrDefault(e => Llave(e, LlaveIdentificacion) == p.Guid(LlaveIdentificacion) && p.Guid(LlaveIdentificacion) != Guid.Empty)
                        ?? p.Usuario.Tarjetas.FirstOrDefault(e => Llave(e, LlaveTarjeta) == p.Guid(LlaveTarjeta) && p.Guid(LlaveTarjeta) != Guid.Empty);
            if (elemento == null)
            {
                return Respuesta.Falla("El elemento no existe.");
            }
            Reportar(elemento, tipoIncidente);
            var nombre = (string)elemento["NombreTipoIdentificacion"] ?? $"Tarjeta terminación {(string)elemento["CuatroDigitos"]}";
            Alertar(estado, p.Usuario, $"{nombre}: reportada por {(TipoIncidente)tipoIncidente}. {p.Texto("DescripcionIncidente")}".Trim());
            return Respuesta.Exito("Tu reporte fue registrado.");
        }

        /// <summary>
        /// Robo o extravío de la cartera: se reportan los elementos que estaban en ella.
        /// </summary>
        static object ReportarCartera(Estado estado, Peticion p)
        {
            var tipoIncidente = p.Entero("TipoIncidente");
            if (!Clientes.Propio(p, p.Guid("GuidCliente")) || (tipoIncidente != (int)TipoIncidente.Robo && tipoIncidente != (int)TipoIncidente.Extravio))
            {
                return Respuesta.Falla("No fue posible reportar tu cartera.");
            }
            p.Usuario.EstatusRoboCartera = true;
            foreach (var elemento in p.Usuario.Identificaciones.Concat(p.Usuario.Tarjetas).Where(e => e["EstaEnCartera"]?.Type == JTokenType.Boolean && (bool)e["EstaEnCartera"]))
            {
                Reportar(elemento, tipoIncidente);
            }
            Alertar(estado, p.Usuario, $"Cartera reportada por {(TipoIncidente)tipoIncidente}. {p.Texto("DescripcionIncidente")}".Trim());
            return Respuesta.Exito("Tu reporte fue registrado.");
        }

        /// <summary>
        /// Recuperar la cartera quita el estado de robo y devuelve a normal lo que está en ella; una cartera nueva
        /// en cambio la vacía (lo reportado sigue reportado).
        /// </summary>
        static object CambiarCartera(Peticion p, bool nueva)
        {
            if (!Clientes.Propio(p, p.Guid("GuidCliente")))
            {
                return Respuesta.Falla("El cliente no existe.");
            }
            p.Usuario.EstatusRoboCartera = false;
            foreach (var elemento in p.Usuario.Identificaciones.Concat(p.Usuario.Tarjetas).Where(e => e["EstaEnCartera"]?.Type == JTokenType.Boolean && (bool)e["EstaEnCartera"]))
            {
                if (nueva)
                {
                    elemento["EstaEnCartera"] = false;
                }
                else
                {
                    elemento["TipoIncidente"] = (int)TipoIncidente.Normal;
                    elemento["EsReportada"] = false;
                }
            }
            return Respuesta.Exito(nueva ? "Tu nueva cartera está lista." : "Tu cartera fue recuperada.");
        }
    }
}
