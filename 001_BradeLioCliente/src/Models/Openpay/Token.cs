/*
 * Card-tokenization response shapes: a token id with its card, and an address with snake_case
 * keys.
 */
using Newtonsoft.Json;

namespace BradeLio.Cliente.Models.Openpay
{
    /// <summary>
    /// Each address key is mapped explicitly, so postal_code fills PostalCode and country_code
    /// fills CountryCode.
    /// </summary>
    public class Address
    {
        [JsonProperty("line1")]
        public string Line1 { get; set; }

        [JsonProperty("line2")]
        public string Line2 { get; set; }

        [JsonProperty("line3")]
        public string Line3 { get; set; }

        [JsonProperty("postal_code")]
        public string PostalCode { get; set; }

        [JsonProperty("state")]
        public string State { get; set; }

        [JsonProperty("city")]
        public string City { get; set; }

        [JsonProperty("country_code")]
        public string CountryCode { get; set; }
    }
    public class Token
    {
        [JsonProperty("id")]
        public string Id { get; set; }
        /// <summary>
        /// There is no attribute here, so Card binds from a key named card through Json.NET's
        /// case-insensitive name match.
        /// </summary>
        public Card Card { get; set; }
    }
}
