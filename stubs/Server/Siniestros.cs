/*
 * Stand-in for BradeLio's backend and its ticketing system: the claims (siniestros) area, kept per client. A claim
 * is filed on an alert or a credit report and carries the client's comments.
 */
using BradeLio.Cliente.Models.Configuration;
using BradeLio.Cliente.Models.Enumerators;
using BradeLio.Cliente.Models.Objetos;

namespace BradeLio.Servidor
{
    public partial class Usuario
    {
        public List<Siniestro> Siniestros { get; } = new List<Siniestro>();

        public int TotalSiniestrosAbiertos => Siniestros.Count(s => s.EstadoSeguimientoTicket != EstadoSeguimientoTicket.CERRADO);
    }

    /// <summary>
    /// Un siniestro con sus comentarios (DetalleSiniestroDTO).
    /// </summary>
    public class Siniestro
    {
        public Guid GuidReportSiniestro { get; set; } = Guid.NewGuid();
        public Guid GuidCliente { get; set; }
        public DateTime FechaReporte { get; set; } = DateTime.Now;
        public string NumeroReporte { get; set; }
        public string Institucion { get; set; }
        public string Tipo { get; set; }
        public string EstadoTicket => EstadoSeguimientoTicket.ToString();
        public bool EsVigente => EstadoSeguimientoTicket != EstadoSeguimientoTicket.CERRADO;
        public string NombreSiniestro { get; set; }
        public bool EsConsulta { get; set; }
        public DateTime? FechaCierre { get; set; }
        public EstadoSeguimientoTicket EstadoSeguimientoTicket { get; set; } = EstadoSeguimientoTicket.ABIERTO;
        public List<ZendeskComentariosDTO> Comentarios { get; } = new List<ZendeskComentariosDTO>();

        /// <summary>
        /// La mesa de ayuda cierra el siniestro con su respuesta.
        /// </summary>
        public void Cerrar(string respuesta)
        {
            Comentarios.Add(new ZendeskComentariosDTO { FechaComentario = DateTime.Now, Comentario = respuesta, IdentificadorAutor = "soporte", NombreAutor = "BradeLio", TipoAutor = TipoAutor.DATALERT });
            EstadoSeguimientoTicket = EstadoSeguimientoTicket.CERRADO;
            FechaCierre = DateTime.Now;
        }
    }

    /// <summary>
    /// Siniestros (reportes de inconformidad).
    /// </summary>
    public static class Siniestros
    {
        public static void Mapear(Rutas rutas, Estado estado)
        {
            rutas.Post(nameof(ConfigDTO.CrearSiniestro), p => CrearSiniestro(estado, p));
            rutas.Get(nameof(ConfigDTO.ObtenerListaSiniestros), p => Clientes.Propio(p, p.ParametroGuid(0))
                ? Respuesta.Datos(p.Usuario.Siniestros.OrderByDescending(s => s.FechaReporte))
                : Respuesta.Falla("El cliente no existe."));
            rutas.Get(nameof(ConfigDTO.ObtenerDetalleSiniestro), p =>
            {
                var siniestro = p.Usuario.Siniestros.FirstOrDefault(s => s.GuidReportSiniestro == p.ParametroGuid(0));
                return siniestro == null ? Respuesta.Falla("El reporte no existe.") : Respuesta.Dato(siniestro);
            });
            rutas.Post(nameof(ConfigDTO.AgregarComentario), p =>
            {
                var siniestro = p.Usuario.Siniestros.FirstOrDefault(s => s.GuidReportSiniestro == p.Guid("GuidReportSiniestro"));
                if (siniestro == null)
                {
                    return Respuesta.Falla("El reporte no existe.");
                }
                if (siniestro.EstadoSeguimientoTicket == EstadoSeguimientoTicket.CERRADO)
                {
                    return Respuesta.Falla("El reporte está cerrado.");
                }
                if (string.IsNullOrWhiteSpace(p.Texto("Comentario")))
                {
                    return Respuesta.Falla("Escribe tu comentario.");
                }
                Comentar(p.Usuario, siniestro, p.Texto("Comentario"));
                return Respuesta.Exito("Comentario enviado.");
            });
        }

        static void Comentar(Usuario usuario, Siniestro siniestro, string comentario)
        {
            siniestro.Comentarios.Add(new ZendeskComentariosDTO { FechaComentario = DateTime.Now, Comentario = comentario, IdentificadorAutor = usuario.GuidUsuario.ToString(), NombreAutor = usuario.NombreUsuario, TipoAutor = TipoAutor.TU });
        }

        /// <summary>
        /// Reporte de inconformidad sobre una alerta o un reporte de crédito, que queda marcado como reportado.
        /// </summary>
        static object CrearSiniestro(Estado estado, Peticion p)
        {
            var usuario = p.Usuario;
            if (!Clientes.Propio(p, p.Guid("GuidCliente")) || string.IsNullOrWhiteSpace(p.Texto("Incidente")))
            {
                return Respuesta.Falla("Describe tu inconformidad.");
            }
            var siniestro = new Siniestro { GuidCliente = usuario.Cliente.GuidCliente, NombreSiniestro = p.Texto("MotivoInconformidad"), NumeroReporte = $"BL-{DateTime.Now:yyMMdd}-{estado.Usuarios.Sum(u => u.Siniestros.Count) + 1:D4}" };
            if ((TipoAlertaReporte)p.Entero("Tipo") == TipoAlertaReporte.Alerta)
            {
                var alerta = usuario.Alertas.FirstOrDefault(a => a.GuidAlertaCredito == p.Guid("GuidMovimiento"));
                if (alerta == null || alerta.EsReportado)
                {
                    return Respuesta.Falla(alerta == null ? "La alerta no existe." : "Ya reportaste esta alerta.");
                }
                alerta.EsReportado = true;
                alerta.FechaReportado = DateTime.Now;
                alerta.GuidReporteIncidente = siniestro.GuidReportSiniestro;
                siniestro.Tipo = "Alerta";
                siniestro.Institucion = alerta.TipoAlertasCredito?.TipoAlerta;
            }
            else
            {
                var reporte = usuario.Reportes.Select(r => r.Reporte).FirstOrDefault(r => r.GuidConsultaReporteCredito == p.Guid("GuidMovimiento"));
                if (reporte == null || reporte.EsReportado)
                {
                    return Respuesta.Falla(reporte == null ? "El reporte de crédito no existe." : "Ya reportaste este reporte de crédito.");
                }
                reporte.EsReportado = true;
                reporte.FechaReportado = DateTime.Now;
                reporte.GuidReporteIncidente = siniestro.GuidReportSiniestro;
                siniestro.Tipo = "Reporte de crédito";
                siniestro.Institucion = "Círculo de Crédito";
            }
            Comentar(usuario, siniestro, p.Texto("Incidente"));
            usuario.Siniestros.Add(siniestro);
            usuario.Notificar($"Registramos tu reporte {siniestro.NumeroReporte}; te avisaremos de su seguimiento.");
            return Respuesta.Exito($"Tu reporte {siniestro.NumeroReporte} fue registrado.");
        }
    }
}
