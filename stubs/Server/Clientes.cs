/*
 * Stand-in for BradeLio's backend: the client area. Client data and its partial updates, the contracted
 * service (plan change, cancellation, payment/reactivation), included services, operation key and the
 * home counters.
 */
using BradeLio.Cliente.Models.Configuration;
using BradeLio.Cliente.Models.Enumerators;
using BradeLio.Cliente.Models.Objetos;

namespace BradeLio.Servidor
{
    /// <summary>
    /// Clientes: información, servicio contratado, servicios incluidos y contadores.
    /// </summary>
    public static class Clientes
    {
        public static void Mapear(Rutas rutas, Estado estado)
        {
            rutas.Get(nameof(ConfigDTO.ObtenerCliente), p => Propio(p, p.ParametroGuid(0)) ? Respuesta.Dato(p.Usuario.Cliente) : Respuesta.Falla("El cliente no existe."));
            rutas.Get(nameof(ConfigDTO.ObtenerServicioCliente), p => Propio(p, p.ParametroGuid(0)) ? Respuesta.Dato(ServicioDto(estado, p.Usuario)) : Respuesta.Falla("El cliente no existe."));
            rutas.Post(nameof(ConfigDTO.ActualizarInformacionCliente), p => ActualizarInformacionCliente(estado, p));
            rutas.Post(nameof(ConfigDTO.CancelarPlan), p => CancelarPlan(estado, p));
            rutas.Post(nameof(ConfigDTO.PagarServicio), p => PagarServicio(estado, p));
            rutas.Get(nameof(ConfigDTO.ObtenerDetalleServiciosCliente), p => Propio(p, p.ParametroGuid(0)) ? Respuesta.Dato(ServiciosIncluidos(estado, p.Usuario)) : Respuesta.Falla("El cliente no existe."));
            rutas.Post(nameof(ConfigDTO.EditarClaveOperacion), p => EditarClaveOperacion(p));
            rutas.Get(nameof(ConfigDTO.ObtieneContadoresDelHome), p => Propio(p, p.ParametroGuid(0))
                ? Respuesta.Dato(new ContadoresHomeDTO { TotalSiniestros = p.Usuario.TotalSiniestrosAbiertos, TotalAlertas = p.Usuario.TotalAlertasNoLeidas, TotalNotificaciones = p.Usuario.TotalNotificacionesNuevas })
                : Respuesta.Falla("El cliente no existe."));
        }

        /// <summary>
        /// El Guid de cliente es el del usuario del token.
        /// </summary>
        public static bool Propio(Peticion p, Guid guidCliente) => p.Usuario != null && guidCliente == p.Usuario.Cliente.GuidCliente;

        /// <summary>
        /// El servicio con la forma de ClienteServicioDTO.
        /// </summary>
        public static object ServicioDto(Estado estado, Usuario usuario)
        {
            var servicio = usuario.Servicio;
            return new
            {
                servicio.GuidClienteServicio,
                usuario.Cliente.GuidCliente,
                servicio.GuidTipoPlan,
                TipoPlan = estado.PlanPorGuid(servicio.GuidTipoPlan)?.Dto(),
                servicio.VigenciaInicial,
                servicio.VigenciaFinal,
                VigenciaPeriodoExtra = servicio.VigenciaFinal.AddDays(5),
                servicio.ServicioEstado,
                servicio.IntentosPago,
                servicio.DiaCorte,
                servicio.FechaCambioPlan,
                servicio.FechaCanceloPlan,
                RegistroCorreoPrincipalMat = EstadoRegistroMattica.Registrado,
                RegistroCorreoAlternoMat = EstadoRegistroMattica.Pendiente
            };
        }

        /// <summary>
        /// Paga un plan por código (se canjea) o con la forma de pago dada (se cobra en Openpay) y lo activa.
        /// Devuelve el mensaje de falla, o null.
        /// </summary>
        static string Contratar(Estado estado, Usuario usuario, Guid guidTipoPlan, bool porCodigo, string codigo, Guid guidFormaPago)
        {
            Plan plan;
            if (porCodigo)
            {
                plan = codigo != null && estado.CodigosActivacion.TryGetValue(codigo, out var guidPlanCodigo) ? estado.PlanPorGuid(guidPlanCodigo) : null;
                if (plan == null)
                {
                    return "El código de activación no es válido.";
                }
                estado.CodigosActivacion.Remove(codigo);
            }
            else
            {
                plan = estado.PlanPorGuid(guidTipoPlan);
                if (plan == null || !plan.Activo)
                {
                    return "Selecciona un plan.";
                }
                var formaPago = usuario.FormasPago.FirstOrDefault(f => f.GuidFormaPago == guidFormaPago) ?? usuario.FormasPago.FirstOrDefault(f => f.EsPorDefecto);
                if (formaPago == null)
                {
                    return "Agrega una forma de pago.";
                }
                var error = Openpay.Cobrar(estado, formaPago.TarjetaOpenPayId, plan.CostoConIva, "Plan " + plan.NombrePlan);
                if (error != null)
                {
                    usuario.Servicio.IntentosPago++;
                    return error;
                }
            }
            usuario.Servicio.Activar(plan.GuidTipoPlan, porCodigo ? TipoMovimientoPagar.Codigo : TipoMovimientoPagar.Tarjeta);
            usuario.Cliente.GuidTipoPlan = plan.GuidTipoPlan;
            usuario.Cliente.EsPorCodigo = porCodigo;
            usuario.Cliente.CodigoActivacion = porCodigo ? codigo : null;
            return null;
        }

        static object ActualizarInformacionCliente(Estado estado, Peticion p)
        {
            var datos = p.Cuerpo["Cliente"] as Newtonsoft.Json.Linq.JObject ?? new Newtonsoft.Json.Linq.JObject();
            string Texto(string nombre) => (string)datos[nombre];
            if (!Propio(p, Guid.TryParse(Texto("GuidCliente"), out var guidCliente) ? guidCliente : Guid.Empty))
            {
                return Respuesta.Falla("El cliente no existe.");
            }
            var cliente = p.Usuario.Cliente;
            switch ((TipoMovimientoActualiza)p.Entero("TipoMovimiento"))
            {
                case TipoMovimientoActualiza.Datos_Generales:
                    if (string.IsNullOrWhiteSpace(Texto("PrimerNombre")) || string.IsNullOrWhiteSpace(Texto("ApPaterno")))
                    {
                        return Respuesta.Falla("Captura tu nombre y apellido paterno.");
                    }
                    cliente.PrimerNombre = Texto("PrimerNombre");
                    cliente.SegundoNombre = Texto("SegundoNombre");
                    cliente.ApPaterno = Texto("ApPaterno");
                    cliente.ApMaterno = Texto("ApMaterno");
                    break;
                case TipoMovimientoActualiza.Telefono:
                    if (Texto("TelefonoCasa")?.Length != 10 || !Texto("TelefonoCasa").All(char.IsDigit))
                    {
                        return Respuesta.Falla("El teléfono debe tener 10 dígitos.");
                    }
                    cliente.TelefonoCasa = Texto("TelefonoCasa");
                    break;
                case TipoMovimientoActualiza.CambioPlan:
                    var error = Contratar(estado, p.Usuario, Guid.TryParse(Texto("GuidTipoPlan"), out var guidTipoPlan) ? guidTipoPlan : Guid.Empty,
                                          datos["EsPorCodigo"]?.Type == Newtonsoft.Json.Linq.JTokenType.Boolean && (bool)datos["EsPorCodigo"], Texto("CodigoActivacion"), Guid.Empty);
                    if (error != null)
                    {
                        return Respuesta.Falla(error);
                    }
                    break;
                case TipoMovimientoActualiza.Direccion:
                    if (string.IsNullOrWhiteSpace(Texto("CalleNumero")) || Texto("CodigoPostal")?.Length != 5 || string.IsNullOrWhiteSpace(Texto("Estado")))
                    {
                        return Respuesta.Falla("Completa tu domicilio.");
                    }
                    cliente.CalleNumero = Texto("CalleNumero");
                    cliente.CodigoPostal = Texto("CodigoPostal");
                    cliente.Estado = Texto("Estado");
                    cliente.Ciudad = Texto("Ciudad");
                    cliente.Municipio = Texto("Municipio");
                    cliente.Colonia = Texto("Colonia");
                    break;
                case TipoMovimientoActualiza.RFC:
                    if (string.IsNullOrWhiteSpace(Texto("Rfc")) || !System.Text.RegularExpressions.Regex.IsMatch(Texto("Rfc"), BradeLio.Cliente.Helpers.Configuracion.Configuracion.Config.RFCValidatorLiteral, System.Text.RegularExpressions.RegexOptions.IgnoreCase))
                    {
                        return Respuesta.Falla("El RFC no es válido.");
                    }
                    cliente.Rfc = Texto("Rfc").ToUpper();
                    break;
                case TipoMovimientoActualiza.Fecha_Nacimiento:
                    if (!DateTime.TryParse(Texto("FechaNacimiento"), out var nacimiento) || nacimiento > DateTime.Today.AddYears(-16))
                    {
                        return Respuesta.Falla("Debes tener al menos 16 años.");
                    }
                    cliente.FechaNacimiento = nacimiento;
                    break;
                default:
                    return Respuesta.Falla("Movimiento no soportado.");
            }
            return Respuesta.Dato(cliente, "Información actualizada.");
        }

        static object CancelarPlan(Estado estado, Peticion p)
        {
            if (!Propio(p, p.Guid("GuidCliente")))
            {
                return Respuesta.Falla("El cliente no existe.");
            }
            if (string.IsNullOrWhiteSpace(p.Texto("Motivo")))
            {
                return Respuesta.Falla("Selecciona el motivo de la cancelación.");
            }
            var servicio = p.Usuario.Servicio;
            if (servicio.ServicioEstado == ServicioEstados.Cancelado)
            {
                return Respuesta.Falla("Tu plan ya está cancelado.");
            }
            servicio.ServicioEstado = ServicioEstados.Cancelado;
            servicio.FechaCanceloPlan = DateTime.Now;
            return Respuesta.Dato(ServicioDto(estado, p.Usuario), "Tu plan ha sido cancelado.");
        }

        static object PagarServicio(Estado estado, Peticion p)
        {
            if (!Propio(p, p.Guid("GuidCliente")))
            {
                return Respuesta.Falla("El cliente no existe.");
            }
            var porCodigo = (TipoMovimientoPagar)p.Entero("TipoMovimiento") == TipoMovimientoPagar.Codigo;
            var error = Contratar(estado, p.Usuario, p.Guid("GuidTipoPlan"), porCodigo, porCodigo ? p.Texto("IdentificadorPago") : null, p.Guid("GuidFormaPago"));
            return error != null ? Respuesta.Falla(error) : Respuesta.Dato(ServicioDto(estado, p.Usuario), "Tu plan ha sido reactivado.");
        }

        /// <summary>
        /// Servicios del plan (ServiciosIncluidosDTO): los monitoreados están activos cuando el cliente ya los configuró.
        /// </summary>
        static object ServiciosIncluidos(Estado estado, Usuario usuario)
        {
            var plan = estado.PlanPorGuid(usuario.Servicio.GuidTipoPlan);
            var cliente = usuario.Cliente;
            bool Configurado(ServicioPlan s) => s.Servicio == nameof(TiposServicios.GuidActividadCrediticia) ? cliente.DireccionCompleta
                                              : s.Servicio == nameof(TiposServicios.GuidIdentificaciones) ? cliente.TieneIdentificaciones
                                              : s.Servicio == nameof(TiposServicios.GuidTarjetas) ? cliente.TieneTarjetas
                                              : true;
            DetalleServiciosDTO Detalle(ServicioPlan s, bool activo) => new DetalleServiciosDTO { GuidServicioModel = s.GuidServicio, NombreServicio = s.NombreServicio, Descripcion = s.Descripcion, Comentario = s.Comentario, Orden = s.Orden, Activo = activo };
            return new
            {
                usuario.Servicio.ServicioEstado,
                VigenciaSericio = usuario.Servicio.VigenciaFinal,
                PlanContratado = new { plan?.NombrePlan, Costo = usuario.Servicio.TipoActivacion == TipoMovimientoPagar.Codigo ? 0 : plan?.Costo ?? 0, plan?.Descripcion },
                ServiciosMonitoreados = (plan?.ServiciosMonitoreados ?? new List<ServicioPlan>()).Select(s => Detalle(s, Configurado(s))).ToList(),
                ServiciosIncluidos = (plan?.ServiciosIncluidos ?? new List<ServicioPlan>()).Select(s => Detalle(s, true)).ToList()
            };
        }

        static object EditarClaveOperacion(Peticion p)
        {
            var clave = p.Texto("ClaveOperacion");
            if (p.Guid("GuidUsuario") != p.Usuario.GuidUsuario)
            {
                return Respuesta.Falla("El usuario no existe.");
            }
            if (clave?.Length != 4 || !clave.All(char.IsDigit))
            {
                return Respuesta.Falla("La clave de operación debe tener 4 dígitos.");
            }
            p.Usuario.Cliente.ClaveOperacion = clave;
            return Respuesta.Dato(new { p.Usuario.GuidUsuario, ClaveOperacion = clave }, "Clave de operación actualizada.");
        }
    }
}
