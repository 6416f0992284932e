/*
 * Stand-in for BradeLio's backend: the alerts area. Client notifications, credit/cyber alerts and the
 * alert-type catalogue (Datos/tiposalerta.json; "Constante" names a TipoAlertas member of the app).
 */
using BradeLio.Cliente.Models.Configuration;
using BradeLio.Cliente.Models.Enumerators;
using BradeLio.Cliente.Models.Objetos;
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
            rutas.Get(nameof(ConfigDTO.ObtenerAlertas), p => Clientes.Propio(p, p.ParametroGuid(0))
                ? Respuesta.Datos(p.Usuario.Alertas.OrderByDescending(a => a.FechaAlerta))
                : Respuesta.Falla("El cliente no existe."));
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
