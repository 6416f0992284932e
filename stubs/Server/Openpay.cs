/*
 * Stand-in for the Openpay card gateway: tokenises a card (POST {Url}/v1/{merchantId}/tokens, Openpay's card
 * JSON, basic authentication by the public key), reads a token back (GET .../tokens/{id}) and answers every
 * charge UNPAID unless test code sets Openpay.CobrosPagados.
 */
using System.Text.RegularExpressions;

namespace BradeLio.Servidor
{
    public partial class Estado
    {
        /// <summary>
        /// Tarjetas tokenizadas: id del token → tarjeta.
        /// </summary>
        public Dictionary<string, TarjetaOpenpay> TarjetasOpenpay { get; } = new Dictionary<string, TarjetaOpenpay>();
        /// <summary>
        /// Cargos intentados (pagados o no).
        /// </summary>
        public List<CargoOpenpay> CargosOpenpay { get; } = new List<CargoOpenpay>();
    }

    public class TarjetaOpenpay
    {
        public string Id { get; set; }
        public string Numero { get; set; }
        public string Titular { get; set; }
        public string Marca { get; set; }
        public string MesExpiracion { get; set; }
        public string AnioExpiracion { get; set; }
    }

    public class CargoOpenpay
    {
        public string IdTarjeta { get; set; }
        public decimal Monto { get; set; }
        public string Descripcion { get; set; }
        public bool Pagado { get; set; }
        public DateTime Fecha { get; set; }
    }

    /// <summary>
    /// Openpay sustituto.
    /// </summary>
    public static class Openpay
    {
        public const string Ruta = "/openpay";
        public const string MerchantId = "mbradeliosustituto";
        public const string ApiKey = "pk_bradelio_sustituto";

        /// <summary>
        /// Sólo el código de prueba lo pone en true: entonces los cargos se pagan. Por omisión ningún cargo se paga.
        /// </summary>
        public static bool CobrosPagados { get; set; }

        public static void Mapear(Rutas rutas, Estado estado)
        {
            rutas.MapearRuta("POST", Ruta + "/v1/{merchantId}/tokens", string.Empty, p => Autorizado(p) ?? Tokenizar(estado, p), false);
            rutas.MapearRuta("GET", Ruta + "/v1/{merchantId}/tokens/{id}", string.Empty, p => Autorizado(p)
                ?? (estado.TarjetasOpenpay.TryGetValue((string)p.Contexto.Request.RouteValues["id"], out var tarjeta) ? Token(tarjeta) : Error(404, 1005, "The requested resource doesn't exist")), false);
        }

        static IResult Error(int estado, int codigo, string descripcion)
        {
            return Respuesta.Json(new { category = "request", description = descripcion, http_code = estado, error_code = codigo, request_id = Guid.NewGuid().ToString() }, estado);
        }

        static bool Luhn(string numero)
        {
            var suma = 0;
            for (int i = 0; i < numero.Length; i++)
            {
                var digito = numero[numero.Length - 1 - i] - '0';
                if (i % 2 == 1)
                {
                    digito = digito * 2 > 9 ? digito * 2 - 9 : digito * 2;
                }
                suma += digito;
            }
            return suma % 10 == 0;
        }

        public static string Marca(string numero)
        {
            return numero.StartsWith("4") ? "visa"
                 : Regex.IsMatch(numero, "^(5[1-5]|2[2-7])") ? "mastercard"
                 : Regex.IsMatch(numero, "^3[47]") ? "american_express"
                 : "carnet";
        }

        /// <summary>
        /// Comercio y llave pública (autenticación básica "ApiKey:"); null si son los del comercio.
        /// </summary>
        static object Autorizado(Peticion p)
        {
            var esperado = "Basic " + Convert.ToBase64String(System.Text.Encoding.UTF8.GetBytes(ApiKey + ":"));
            return (string)p.Contexto.Request.RouteValues["merchantId"] == MerchantId && p.Contexto.Request.Headers.Authorization.ToString() == esperado
                ? null
                : Error(401, 1002, "The api key or merchant id are invalid");
        }

        static object Token(TarjetaOpenpay tarjeta)
        {
            return new
            {
                id = tarjeta.Id,
                card = new
                {
                    card_number = tarjeta.Numero.Substring(0, 6) + new string('X', tarjeta.Numero.Length - 10) + tarjeta.Numero.Substring(tarjeta.Numero.Length - 4),
                    holder_name = tarjeta.Titular,
                    expiration_year = tarjeta.AnioExpiracion,
                    expiration_month = tarjeta.MesExpiracion,
                    address = (object)null,
                    creation_date = (string)null,
                    brand = tarjeta.Marca
                }
            };
        }

        static object Tokenizar(Estado estado, Peticion p)
        {
            var numero = (p.Texto("card_number") ?? string.Empty).Replace(" ", string.Empty);
            var titular = p.Texto("holder_name");
            var mes = p.Texto("expiration_month") ?? string.Empty;
            var anio = p.Texto("expiration_year") ?? string.Empty;
            var cvv = p.Texto("cvv2") ?? string.Empty;
            if (string.IsNullOrWhiteSpace(titular))
            {
                return Error(400, 1001, "holder_name is required");
            }
            if (!Regex.IsMatch(numero, "^[0-9]{13,19}$") || !Luhn(numero))
            {
                return Error(400, 2004, "The card number verification digit is invalid");
            }
            if (!int.TryParse(mes, out var m) || m < 1 || m > 12 || !Regex.IsMatch(anio, "^[0-9]{2}$"))
            {
                return Error(400, 1001, "expiration_month and expiration_year must be valid");
            }
            if (new DateTime(2000 + int.Parse(anio), m, 1).AddMonths(1) <= DateTime.Today)
            {
                return Error(400, 2005, "The expiration date has already passed");
            }
            var marca = Marca(numero);
            if (!Regex.IsMatch(cvv, marca == "american_express" ? "^[0-9]{4}$" : "^[0-9]{3}$"))
            {
                return Error(400, 2006, "The CVV2 security code is required");
            }
            var tarjeta = new TarjetaOpenpay { Id = "k" + Guid.NewGuid().ToString("N").Substring(0, 19), Numero = numero, Titular = titular, Marca = marca, MesExpiracion = mes, AnioExpiracion = anio };
            estado.TarjetasOpenpay[tarjeta.Id] = tarjeta;
            return Token(tarjeta);
        }

        /// <summary>
        /// Cobra con la tarjeta de un token. Devuelve el mensaje de rechazo, o null si se pagó.
        /// </summary>
        public static string Cobrar(Estado estado, string idTarjeta, decimal monto, string descripcion)
        {
            if (idTarjeta == null || !estado.TarjetasOpenpay.ContainsKey(idTarjeta))
            {
                return "La tarjeta no es válida.";
            }
            estado.CargosOpenpay.Add(new CargoOpenpay { IdTarjeta = idTarjeta, Monto = monto, Descripcion = descripcion, Pagado = CobrosPagados, Fecha = DateTime.Now });
            // Whether a charge is paid depends only on CobrosPagados, with no check of amount or
            // card beyond the token existing; the real Openpay gateway decides each charge with
            // the card's issuing bank.
            return CobrosPagados ? null : $"El cargo de ${monto.ToString("0.00", System.Globalization.CultureInfo.InvariantCulture)} MXN no fue autorizado por el banco emisor.";
        }
    }
}
