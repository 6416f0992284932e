/*
 * Stand-in for BradeLio's backend: the payment-method area. Cards tokenised by the Openpay stand-in and
 * kept per client, the default one, and the Openpay settings handed out encrypted.
 */
using BradeLio.Cliente.Models.Configuration;
using Newtonsoft.Json;

namespace BradeLio.Servidor
{
    public partial class Usuario
    {
        public List<FormaPago> FormasPago { get; } = new List<FormaPago>();
    }

    /// <summary>
    /// Una forma de pago (FormaPagoDTO).
    /// </summary>
    public class FormaPago
    {
        public Guid GuidFormaPago { get; set; } = Guid.NewGuid();
        public Guid GuidCliente { get; set; }
        public string Marca { get; set; }
        public string Tipo { get; set; } = "Tarjeta";
        public string Digitos { get; set; }
        public string NombreCompleto { get; set; }
        public string TarjetaOpenPayId { get; set; }
        public bool EsPorDefecto { get; set; }
    }

    /// <summary>
    /// Formas de pago y configuración de Openpay.
    /// </summary>
    public static class FormasPago
    {
        public static void Mapear(Rutas rutas, Estado estado)
        {
            rutas.Post(nameof(ConfigDTO.AgregarFormaPago), p => AgregarFormaPago(estado, p));
            rutas.Get(nameof(ConfigDTO.ObtenerFormasPago), p => Clientes.Propio(p, p.ParametroGuid(0)) ? Respuesta.Datos(p.Usuario.FormasPago) : Respuesta.Falla("El cliente no existe."));
            rutas.Post(nameof(ConfigDTO.AsignarFormaPagoPorDefecto), p => AsignarFormaPagoPorDefecto(p));
            rutas.Post(nameof(ConfigDTO.EliminaFormaPago), p => EliminaFormaPago(p));
            // Sign-up tokenises the card before there is a session.
            rutas.Get(nameof(ConfigDTO.ObtieneConfiguracionOpenpay), p => Respuesta.Dato(estado.Cifrar(JsonConvert.SerializeObject(new
            {
                Url = $"{p.Contexto.Request.Scheme}://{p.Contexto.Request.Host}{Openpay.Ruta}",
                Openpay.MerchantId,
                Openpay.ApiKey
            }))), false);
        }

        /// <summary>
        /// Agrega la tarjeta de un token de Openpay; null si el token no existe.
        /// </summary>
        public static FormaPago Agregar(Estado estado, Usuario usuario, string tokenOpenpay, string nombreCompleto, bool esPorDefecto)
        {
            if (tokenOpenpay == null || !estado.TarjetasOpenpay.TryGetValue(tokenOpenpay, out var tarjeta))
            {
                return null;
            }
            if (esPorDefecto || usuario.FormasPago.Count == 0)
            {
                usuario.FormasPago.ForEach(f => f.EsPorDefecto = false);
                esPorDefecto = true;
            }
            var formaPago = new FormaPago
            {
                GuidCliente = usuario.Cliente.GuidCliente,
                Marca = tarjeta.Marca,
                Digitos = tarjeta.Numero.Substring(tarjeta.Numero.Length - 4),
                NombreCompleto = string.IsNullOrEmpty(nombreCompleto) ? tarjeta.Titular : nombreCompleto,
                TarjetaOpenPayId = tokenOpenpay,
                EsPorDefecto = esPorDefecto
            };
            usuario.FormasPago.Add(formaPago);
            return formaPago;
        }

        static object AgregarFormaPago(Estado estado, Peticion p)
        {
            if (!Clientes.Propio(p, p.Guid("GuidCliente")))
            {
                return Respuesta.Falla("El cliente no existe.");
            }
            return Agregar(estado, p.Usuario, p.Texto("TarjetaOpenPayId"), p.Texto("NombreCompleto"), p.Logico("EsPorDefecto")) == null
                ? Respuesta.Falla("La tarjeta no es válida.")
                : Respuesta.Exito("Tarjeta agregada.");
        }

        static object AsignarFormaPagoPorDefecto(Peticion p)
        {
            var formaPago = Clientes.Propio(p, p.Guid("GuidCliente")) ? p.Usuario.FormasPago.FirstOrDefault(f => f.GuidFormaPago == p.Guid("GuidFormaPago")) : null;
            if (formaPago == null)
            {
                return Respuesta.Falla("La forma de pago no existe.");
            }
            p.Usuario.FormasPago.ForEach(f => f.EsPorDefecto = f == formaPago);
            return Respuesta.Exito("Forma de pago asignada por defecto.");
        }

        static object EliminaFormaPago(Peticion p)
        {
            var formaPago = p.Usuario.FormasPago.FirstOrDefault(f => f.GuidFormaPago == p.Guid("GuidFormaPago"));
            if (formaPago == null)
            {
                return Respuesta.Falla("La forma de pago no existe.");
            }
            p.Usuario.FormasPago.Remove(formaPago);
            if (formaPago.EsPorDefecto && p.Usuario.FormasPago.Count > 0)
            {
                p.Usuario.FormasPago[0].EsPorDefecto = true;
            }
            return Respuesta.Exito("Forma de pago eliminada.");
        }
    }
}
