/*
 * Stand-in for BradeLio's backend and its credit bureau: the credit-report area. A report is requested with
 * the client's operation key (report host, UrlReporte), at most one every 30 days, and computed from the
 * client's data and the bureau's record (Datos/historialcredito.json: accounts and jobs); each report leaves the
 * client an alert of the inquiry. The score chart is an HTML page of the admin host (UrlAdmin).
 */
using BradeLio.Cliente.Models.Configuration;
using BradeLio.Cliente.Models.Enumerators;
using BradeLio.Cliente.Models.Objetos;
using BradeLio.Cliente.Models.Services;

namespace BradeLio.Servidor
{
    public partial class Usuario
    {
        public List<ReporteCredito> Reportes { get; } = new List<ReporteCredito>();
    }

    /// <summary>
    /// Un reporte con su detalle.
    /// </summary>
    public class ReporteCredito
    {
        public ReporteCreditoDTO Reporte { get; set; }
        public PersonaRespuestaDTO Detalle { get; set; }
    }

    /// <summary>
    /// Expediente del buró sustituto (Datos/historialcredito.json).
    /// </summary>
    public class HistorialCredito
    {
        public List<ReporteCCCuentaDTO> Cuentas { get; set; }
        public List<ReporteCCEmpleoDTO> Empleos { get; set; }
    }

    /// <summary>
    /// Reporte de crédito.
    /// </summary>
    public static class Reportes
    {
        public const int DiasEntreReportes = 30;

        public static void Mapear(Rutas rutas, Estado estado)
        {
            rutas.Get(nameof(ConfigDTO.ObtenerReporte), p => ObtenerReporte(p));
            rutas.Get(nameof(ConfigDTO.ListaConsultaReporteCredito), p => Clientes.Propio(p, p.ParametroGuid(0))
                ? Respuesta.Datos(p.Usuario.Reportes.Select(r => r.Reporte).OrderByDescending(r => r.FechaReporte))
                : Respuesta.Falla("El cliente no existe."));
            rutas.Get(nameof(ConfigDTO.ObtenerDetalleReporte), p =>
            {
                var reporte = p.Usuario.Reportes.FirstOrDefault(r => r.Reporte.GuidConsultaReporteCredito == p.ParametroGuid(0));
                return reporte == null ? Respuesta.Falla("El reporte no existe.") : Respuesta.Dato(reporte.Detalle);
            });
            rutas.Post(nameof(ConfigDTO.SolicitaReporteCreditoConNip), p => SolicitaReporte(estado, p));
            rutas.Get(nameof(ConfigDTO.GraficaScoreCredito), p => Grafica(p));
            rutas.Get(nameof(ConfigDTO.ObtenerEventos), p => Clientes.Propio(p, p.ParametroGuid(0)) ? Respuesta.Datos(new List<ExposicionResumenCoincidenciaDTO>()) : Respuesta.Falla("El cliente no existe."));
            rutas.Post(nameof(ConfigDTO.AsignarLeidoCoincidenciaEvento), p => Respuesta.Falla("La coincidencia no existe."));
            rutas.Post(nameof(ConfigDTO.EliminarCoincidenciaEvento), p => Respuesta.Falla("La coincidencia no existe."));
        }

        static DateTime? ProximoReporte(Usuario usuario) => usuario.Reportes.Count == 0 ? (DateTime?)null : usuario.Reportes.Max(r => r.Reporte.FechaReporte).Date.AddDays(DiasEntreReportes);

        /// <summary>
        /// El último reporte; si no hay, una falla cuyo Dato dice si ya puede pedirse.
        /// </summary>
        static object ObtenerReporte(Peticion p)
        {
            if (!Clientes.Propio(p, p.ParametroGuid(0)))
            {
                return Respuesta.Falla("El cliente no existe.");
            }
            var proximo = ProximoReporte(p.Usuario);
            var ultimo = p.Usuario.Reportes.LastOrDefault()?.Reporte;
            if (ultimo == null)
            {
                return new ResultadoServicio<ReporteCreditoDTO>
                {
                    Autenticado = true,
                    Mensaje = "Aún no tienes un reporte de crédito.",
                    Dato = new ReporteCreditoDTO { GuidCliente = p.Usuario.Cliente.GuidCliente, TieneReporteDisponible = true, MesesPrimerConsulta = 0, FechaProximoReporte = DateTime.Today.ToString("dd/MM/yyyy") }
                };
            }
            ultimo.TieneReporteDisponible = proximo <= DateTime.Today;
            ultimo.FechaProximoReporte = proximo.Value.ToString("dd/MM/yyyy");
            return Respuesta.Dato(ultimo);
        }

        static object SolicitaReporte(Estado estado, Peticion p)
        {
            var usuario = p.Usuario;
            var cliente = usuario.Cliente;
            if (!Clientes.Propio(p, p.Guid("GuidCliente")))
            {
                return Respuesta.Falla("El cliente no existe.");
            }
            if (!(estado.PlanPorGuid(usuario.Servicio.GuidTipoPlan)?.Modulos.Contains(nameof(ModulosSistemasPlanes.GuidReporteCredito)) ?? false) || usuario.Servicio.ServicioEstado != ServicioEstados.Vigente)
            {
                return Respuesta.Falla("Tu plan no incluye el reporte de crédito.");
            }
            if (!cliente.DireccionCompleta)
            {
                return Respuesta.Falla("Completa tu domicilio para consultar tu reporte de crédito.");
            }
            if (!cliente.TieneClaveOperacion || p.Texto("TextoConfirma") != cliente.ClaveOperacion)
            {
                return Respuesta.Falla("La clave de operación es incorrecta.");
            }
            var proximo = ProximoReporte(usuario);
            if (proximo > DateTime.Today)
            {
                return Respuesta.Falla($"Tu próximo reporte estará disponible el {proximo:dd/MM/yyyy}.");
            }

            // Score del buró sustituto: estable por cliente, sube un poco con cada consulta y con los datos completos.
            var score = 560 + Math.Abs(cliente.GuidCliente.GetHashCode() % 180) + usuario.Reportes.Count * 7 + (string.IsNullOrEmpty(cliente.Rfc) ? 0 : 15);
            var guid = Guid.NewGuid();
            var reporte = new ReporteCreditoDTO
            {
                GuidConsultaReporteCredito = guid,
                GuidCliente = cliente.GuidCliente,
                TipoProvedor = TipoProveedor.Circulo_Credito,
                FechaReporte = DateTime.Now,
                Score = Math.Min(score, 850),
                FolioConsultaRCE = DateTime.Now.ToString("yyyyMMdd") + (usuario.Reportes.Count + 1).ToString("D4") + cliente.GuidCliente.ToString("N").Substring(0, 4).ToUpper(),
                MesesPrimerConsulta = usuario.Reportes.Count == 0 ? 0 : (int)((DateTime.Now - usuario.Reportes[0].Reporte.FechaReporte).TotalDays / 30),
                FechaProximoReporte = DateTime.Today.AddDays(DiasEntreReportes).ToString("dd/MM/yyyy")
            };
            var historial = Estado.Cargar<HistorialCredito>("historialcredito");
            historial.Cuentas.ForEach(c => { c.GuidReporteCCCuenta = Guid.NewGuid(); c.GuidConsultaReporteCredito = guid; c.FechaReporte = DateTime.Today; c.FechaActualizacion = DateTime.Today; });
            var abiertas = historial.Cuentas.Where(c => c.FechaCierreCuenta == DateTime.MinValue).ToList();
            var mayorAprobado = (float)abiertas.Select(c => c.CreditoMaximo).DefaultIfEmpty().Max();
            var detalle = new PersonaRespuestaDTO
            {
                Encabezado = new ReporteCCEncabezadoDTO { GuidConsultaReporteCredito = guid, FolioConsulta = reporte.FolioConsultaRCE, ExpedienteEncontrado = true },
                Nombre = new ReporteCCNombreDTO { GuidConsultaReporteCredito = guid, Nombres = $"{cliente.PrimerNombre} {cliente.SegundoNombre}".Trim(), ApellidoPaterno = cliente.ApPaterno, ApellidoMaterno = cliente.ApMaterno, FechaNacimiento = cliente.FechaNacimiento, RFC = cliente.Rfc, Nacionalidad = "MX", Email = cliente.CorreoElectronico },
                Domicilios = new List<ReporteCCDomicilioDTO>
                {
                    new ReporteCCDomicilioDTO { GuidConsultaReporteCredito = guid, Direccion = cliente.CalleNumero, ColoniaPoblacion = cliente.Colonia, DelegacionMunicipio = cliente.Municipio, Ciudad = cliente.Ciudad, Estado = cliente.Estado, CP = cliente.CodigoPostal, NumeroTelefono = cliente.TelefonoCasa ?? cliente.TelefonoCelular, FechaRegistroDomicilio = DateTime.Today }
                },
                Empleos = historial.Empleos.Select((e, i) => { e.Index = i + 1; return e; }).ToList(),
                Mensajes = new List<ReporteCCMensajeDTO>(),
                Cuentas = historial.Cuentas,
                CuentasConProblemas = historial.Cuentas.Where(c => c.SaldoVencido > 0 || c.PeorAtraso > 0).ToList(),
                ResumenCuentas = new List<ReporteCCResumenCuentaDTO>(),
                ConsultasEfectuadas = usuario.Reportes.Select(r => r.Reporte).Append(reporte).Select(r => new ReporteCCConsultaEfectuadaDTO { GuidConsultaReporteCredito = guid, FechaConsulta = r.FechaReporte, NombreOtorgante = "BRADELIO", TipoCredito = "Consulta del consumidor", ClaveUnidadMonetaria = "MX" }).ToList(),
                Scores = new List<ReporteCCScoreDTO>(),
                DatosGraficaAnalisisDeudas = new DatosGraficasDTO
                {
                    CreditosAbiertos = abiertas.Count,
                    CreditoMasAntiguo = abiertas.Count == 0 ? (DateTime?)null : abiertas.Min(c => c.FechaAperturaCuenta),
                    MontoMayor = mayorAprobado,
                    MontoAprobado = mayorAprobado,
                    SaldoActual = (float)abiertas.Sum(c => c.SaldoActual),
                    TotalVigente = (float)abiertas.Sum(c => c.SaldoActual - c.SaldoVencido),
                    TotalAtras = (float)abiertas.Sum(c => c.SaldoVencido)
                },
                ConsultaReporte = reporte
            };
            usuario.Reportes.Add(new ReporteCredito { Reporte = reporte, Detalle = detalle });
            usuario.Alertas.Add(estado.NuevaAlerta(usuario, estado.TiposAlerta.First(t => t.NombreAlerta == "ConsultaCredito").GuidTipoAlertasCredito, $"BRADELIO consultó tu historial de crédito a tu solicitud (folio {reporte.FolioConsultaRCE})."));
            return Respuesta.Exito("Se generó un nuevo reporte de crédito.");
        }

        /// <summary>
        /// Gráfica del score (HTML); la app manda el token sin "Bearer".
        /// </summary>
        static object Grafica(Peticion p)
        {
            var reporte = p.Usuario.Reportes.Select(r => r.Reporte).FirstOrDefault(r => r.GuidConsultaReporteCredito == p.ParametroGuid(0));
            var score = reporte?.Score ?? 0;
            var porcentaje = score == 0 ? 0 : (score - 300) * 100 / 550;
            var html = $"<!DOCTYPE html><html><head><meta charset=\"utf-8\"><meta name=\"viewport\" content=\"width=device-width\"></head><body style=\"font-family:sans-serif;text-align:center\">"
                     + $"<div style=\"font-size:48px;font-weight:bold\">{score}</div><div>Score de crédito (300 a 850)</div>"
                     + $"<div style=\"background:#ddd;height:16px;margin:12px\"><div style=\"background:#2a9d8f;height:16px;width:{porcentaje}%\"></div></div></body></html>";
            return Results.Content(html, "text/html", System.Text.Encoding.UTF8);
        }
    }
}
