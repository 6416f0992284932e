/*
 * Stand-in for BradeLio's backend and its dark-web monitoring: the alerts area. Client notifications, credit/cyber
 * alerts, the alert-type catalogue (Datos/tiposalerta.json; "Constante" names a TipoAlertas member of the app), the
 * mass cyber alerts (Datos/alertasmasivas.json) and the known breaches with the e-mails and card numbers they exposed
 * (Datos/filtraciones.json). Monitoring runs when the client's alerts are read.
 */
using BradeLio.Cliente.Models.Configuration;
using BradeLio.Cliente.Models.Enumerators;
using BradeLio.Cliente.Models.Objetos;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace BradeLio.Servidor
{
    public partial class Estado
    {
        static JArray DatosTiposAlerta()
        {
            var tipos = Cargar<JArray>("tiposalerta");
            foreach (var tipo in tipos.Where(t => t["Constante"] != null))
            {
                tipo["GuidTipoAlertasCredito"] = Constante(typeof(TipoAlertas), (string)tipo["Constante"]);
            }
            return tipos;
        }

        public List<TipoAlertasCreditoDTO> TiposAlerta { get; } = DatosTiposAlerta().ToObject<List<TipoAlertasCreditoDTO>>();
        /// <summary>
        /// Qué hacer ante cada tipo de alerta (campo Solucion de Datos/tiposalerta.json).
        /// </summary>
        public Dictionary<Guid, string> SolucionesAlerta { get; } = DatosTiposAlerta().ToDictionary(t => (Guid)t["GuidTipoAlertasCredito"], t => (string)t["Solucion"]);
        /// <summary>
        /// Alertas masivas de ciberseguridad: cada cliente monitoreado recibe todas.
        /// </summary>
        public List<AlertaMasivaDTO> AlertasMasivas { get; } = Cargar<List<AlertaMasivaDTO>>("alertasmasivas");
        /// <summary>
        /// Filtraciones conocidas con los correos que expusieron.
        /// </summary>
        public List<FiltracionConocida> FiltracionesConocidas { get; } = Cargar<List<FiltracionConocida>>("filtraciones");

        public Alerta NuevaAlerta(Usuario usuario, Guid tipo, string descripcion, Guid? guidAlertaMasiva = null)
        {
            return new Alerta { GuidTipoAlertasCredito = tipo, TipoAlertasCredito = TiposAlerta.FirstOrDefault(t => t.GuidTipoAlertasCredito == tipo), GuidCliente = usuario.Cliente.GuidCliente, Descripcion = descripcion, GuidAlertaMasiva = guidAlertaMasiva };
        }

        /// <summary>
        /// Monitoreo del cliente: le entrega las alertas masivas que aún no tiene y, por cada correo o tarjeta de su
        /// cartera expuesto en una filtración conocida aún no avisada, la registra en sus resultados comprometidos (por
        /// correo, o por tarjeta enmascarada) y le deja una alerta.
        /// </summary>
        public void Monitorear(Usuario usuario)
        {
            foreach (var masiva in AlertasMasivas.Where(m => !usuario.Alertas.Any(a => a.GuidAlertaMasiva == m.GuidNotificacionMasiva)))
            {
                usuario.Alertas.Add(NuevaAlerta(usuario, TipoAlertas.CiberAlarmaAlertas, masiva.Titulo, masiva.GuidNotificacionMasiva));
            }
            var elementos = usuario.Correos.Select(c => (Dato: c.DireccionCorreo, Clave: c.DireccionCorreo, Tipo: TipoAlertas.CiberAlarmaCorreo, Nombre: "Tu correo " + c.DireccionCorreo))
                .Concat(usuario.Tarjetas.Select(t => (Dato: (string)t["NumeroTarjeta"], Clave: (string)t["NumeroTarjetaMask"], Tipo: TipoAlertas.CiberAlarmaTarjeta, Nombre: "Tu tarjeta " + (string)t["NumeroTarjetaMask"])));
            foreach (var elemento in elementos.Where(e => !string.IsNullOrEmpty(e.Dato) && !string.IsNullOrEmpty(e.Clave)).ToList())
            {
                if (!usuario.Filtraciones.TryGetValue(elemento.Clave, out var avisadas))
                {
                    avisadas = usuario.Filtraciones[elemento.Clave] = new List<CorreoBreacheDTO>();
                }
                foreach (var filtracion in FiltracionesConocidas.Where(f => f.Expuestos.Contains(elemento.Dato, StringComparer.OrdinalIgnoreCase) && !avisadas.Any(a => a.Nombre == f.Nombre)))
                {
                    avisadas.Add(new CorreoBreacheDTO { GuidUrlResultado = Guid.NewGuid(), Nombre = filtracion.Nombre, Dominio = filtracion.Dominio, FechaDeteccion = filtracion.FechaDeteccion, FechaCreacion = DateTime.Now });
                    usuario.Alertas.Add(NuevaAlerta(usuario, elemento.Tipo, $"{elemento.Nombre} apareció en la filtración de {filtracion.Nombre} ({filtracion.Dominio})."));
                }
            }
        }
    }

    /// <summary>
    /// Una filtración conocida (Datos/filtraciones.json).
    /// </summary>
    public class FiltracionConocida
    {
        public string Nombre { get; set; }
        public string Dominio { get; set; }
        public DateTime FechaDeteccion { get; set; }
        /// <summary>
        /// Correos y números de tarjeta expuestos.
        /// </summary>
        public List<string> Expuestos { get; set; } = new List<string>();
    }

    public partial class Usuario
    {
        public List<Notificacion> Notificaciones { get; } = new List<Notificacion>();
        public List<Alerta> Alertas { get; } = new List<Alerta>();

        public int TotalNotificacionesNuevas => Notificaciones.Count(n => n.EsNuevo);
        public int TotalAlertasNoLeidas => Alertas.Count(a => !a.EsLeido);

        /// <summary>
        /// Deja una notificación nueva para el cliente.
        /// </summary>
        public void Notificar(string mensaje)
        {
            Notificaciones.Add(new Notificacion { Mensaje = mensaje });
        }
    }

    /// <summary>
    /// Notificación general (NotificacionGeneralDTO).
    /// </summary>
    public class Notificacion
    {
        public Guid GuidClienteNotificacion { get; set; } = Guid.NewGuid();
        public string Mensaje { get; set; }
        public DateTime FechaEnvio { get; set; } = DateTime.Now;
        public bool EsNuevo { get; set; } = true;
    }

    /// <summary>
    /// Alerta del cliente (AlertaCreditoDTO sin el cliente).
    /// </summary>
    public class Alerta
    {
        public Guid GuidAlertaCredito { get; set; } = Guid.NewGuid();
        public Guid GuidTipoAlertasCredito { get; set; }
        public TipoAlertasCreditoDTO TipoAlertasCredito { get; set; }
        public Guid GuidCliente { get; set; }
        public DateTime FechaAlerta { get; set; } = DateTime.Now;
        public string Descripcion { get; set; }
        public bool EsReportado { get; set; }
        public DateTime? FechaReportado { get; set; }
        public Guid? GuidReporteIncidente { get; set; }
        public bool EsLeido { get; set; }
        [JsonIgnore]
        public Guid? GuidAlertaMasiva { get; set; }
    }

    /// <summary>
    /// Alertas y notificaciones.
    /// </summary>
    public static class Alertas
    {
        public static void Mapear(Rutas rutas, Estado estado)
        {
            rutas.Get(nameof(ConfigDTO.ObtenerNotificaciones), p => Clientes.Propio(p, p.ParametroGuid(0))
                ? Respuesta.Datos(p.Usuario.Notificaciones.OrderByDescending(n => n.FechaEnvio))
                : Respuesta.Falla("El cliente no existe."));
            rutas.Get(nameof(ConfigDTO.ObtenerAlertas), p =>
            {
                if (!Clientes.Propio(p, p.ParametroGuid(0)))
                {
                    return Respuesta.Falla("El cliente no existe.");
                }
                estado.Monitorear(p.Usuario);
                return Respuesta.Datos(p.Usuario.Alertas.OrderByDescending(a => a.FechaAlerta));
            });
            rutas.Get(nameof(ConfigDTO.ObtenerTipoAlertas), p => Respuesta.Datos(estado.TiposAlerta));
            rutas.Get(nameof(ConfigDTO.EliminarNotificacion), p => p.Usuario.Notificaciones.RemoveAll(n => n.GuidClienteNotificacion == p.ParametroGuid(0)) > 0
                ? Respuesta.Exito("Notificación eliminada.")
                : Respuesta.Falla("La notificación no existe."));
            rutas.Get(nameof(ConfigDTO.ObtieneDetalleCiberAlerta), p =>
            {
                var alerta = p.Usuario.Alertas.FirstOrDefault(a => a.GuidAlertaCredito == p.ParametroGuid(0));
                if (alerta == null)
                {
                    return Respuesta.Falla("La alerta no existe.");
                }
                var masiva = estado.AlertasMasivas.FirstOrDefault(m => m.GuidNotificacionMasiva == alerta.GuidAlertaMasiva);
                if (masiva != null)
                {
                    return Respuesta.Dato(masiva);
                }
                return Respuesta.Dato(new AlertaMasivaDTO
                {
                    GuidNotificacionMasiva = alerta.GuidAlertaCredito,
                    Id = p.Usuario.Alertas.IndexOf(alerta) + 1,
                    Fecha = alerta.FechaAlerta,
                    Titulo = alerta.TipoAlertasCredito?.TipoAlerta,
                    Descripcion = alerta.Descripcion,
                    Solucion = estado.SolucionesAlerta.TryGetValue(alerta.GuidTipoAlertasCredito, out var solucion) ? solucion : null,
                    FechaCreacion = alerta.FechaAlerta,
                    EsNotificado = true
                });
            });
            rutas.Post(nameof(ConfigDTO.ActualizarAlerta), p =>
            {
                var alerta = p.Usuario.Alertas.FirstOrDefault(a => a.GuidAlertaCredito == p.Guid("guidAlerta"));
                if (alerta == null)
                {
                    return Respuesta.Falla("La alerta no existe.");
                }
                alerta.EsLeido = true;
                return Respuesta.Exito("Alerta leída.");
            });
        }
    }
}
