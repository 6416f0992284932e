/*
 * Maps OpenPay card JSON onto C# properties. Each JsonProperty attribute fixes the snake_case key
 * that Newtonsoft.Json reads and writes, so renaming a C# property leaves the wire format
 * unchanged. All values, dates included, are kept as strings.
 */
using Newtonsoft.Json;

namespace BradeLio.Cliente.Models.Objetos
{
    public class CardOpenPayDTO
    {
        [JsonProperty("card_number")]
        public string CardNumber { get; set; }
        [JsonProperty("holder_name")]
        public string HolderName { get; set; }
        [JsonProperty("expiration_year")]
        public string ExpirationDay { get; set; }
        [JsonProperty("expiration_month")]
        public string ExpirationMonth { get; set; }
        [JsonProperty("address")]
        public string Address { get; set; }
        [JsonProperty("creation_date")]
        public string CreationDate { get; set; }
        [JsonProperty("brand")]
        public string Brand { get; set; }
    }
}
