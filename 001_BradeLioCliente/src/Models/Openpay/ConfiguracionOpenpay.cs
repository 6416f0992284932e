/*
 * Payment-gateway settings: endpoint URL, merchant id and API key, all strings.
 */
namespace BradeLio.Cliente.Models.Openpay
{
    public class ConfiguracionOpenPay
    {
        public string Url { get; set; }
        public string MerchantId { get; set; }
        public string ApiKey { get; set; }
    }
}
