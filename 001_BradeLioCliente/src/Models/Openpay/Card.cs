using BradeLio.Cliente.Helpers.Base;
using Newtonsoft.Json;

namespace BradeLio.Cliente.Models.Openpay
{
    /// <summary>
    /// A card in the gateway's JSON shape: what is sent to tokenise it and what comes back inside
    /// the Token. A card scan fills number and expiry in place on the bound card, so those raise
    /// PropertyChanged.
    /// </summary>
    public class Card : BaseNotify
    {
        string number { get; set; }
        [JsonProperty("card_number")]
        public string Number
        {
            get { return number; }
            set
            {
                number = value;
                SetPropertyChanged("Number");
            }
        }

        [JsonProperty("holder_name")]
        public string HolderName { get; set; }

        string expirationMonth { get; set; }
        [JsonProperty("expiration_month")]
        public string ExpirationMonth
        {
            get { return expirationMonth; }
            set
            {
                expirationMonth = value;
                SetPropertyChanged("ExpirationMonth");
            }
        }

        string expirationYear { get; set; }
        [JsonProperty("expiration_year")]
        public string ExpirationYear
        {
            get { return expirationYear; }
            set
            {
                expirationYear = value;
                SetPropertyChanged("ExpirationYear");
            }
        }

        [JsonProperty("cvv2")]
        public string Cvv2 { get; set; }

        [JsonProperty("brand")]
        public string Brand { get; set; }
    }
}
