/*
 * The card gateway (Openpay) for Android: a device session id for this run, and card tokens from
 * Openpay's REST API with the merchant settings the service hands out (OpenpayHelper). A refusal
 * comes back as ServiceOpenPayException with the gateway error's description.
 */
using System;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using BradeLio.Cliente.Contracts;
using BradeLio.Cliente.Exceptions;
using BradeLio.Cliente.Helpers;
using BradeLio.Cliente.Models.Openpay;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace BradeLio.Cliente.Droid
{
    public class OpenpayImplementation : IOpenpay
    {
        /// <summary>
        /// Set by OpenpayAndroidImpl.Init with the host activity.
        /// </summary>
        public static Android.App.Activity Activity { get; set; }

        /// <summary>
        /// Made by the first CreateDeviceSessionIdAsync and kept for later calls.
        /// </summary>
        public static string DeviceSessionId { get; private set; }

        public Task<string> CreateDeviceSessionIdAsync()
        {
            DeviceSessionId = DeviceSessionId ?? Guid.NewGuid().ToString("N");
            return Task.FromResult(DeviceSessionId);
        }

        public Task<Token> CreateTokenFromCardAsync(Models.Openpay.Card card, CancellationToken ct)
        {
            return EnviarAsync(HttpMethod.Post, "tokens", JsonConvert.SerializeObject(card, new JsonSerializerSettings { NullValueHandling = NullValueHandling.Ignore }), ct);
        }

        public Task<Token> GetTokenFromIdAsync(string id, CancellationToken ct)
        {
            return EnviarAsync(HttpMethod.Get, $"tokens/{id}", null, ct);
        }

        /// <summary>
        /// Calls {Url}/v1/{MerchantId}/{ruta} with basic authentication by the API key.
        /// </summary>
        async Task<Token> EnviarAsync(HttpMethod metodo, string ruta, string json, CancellationToken ct)
        {
            var locator = (ServiceLocator)Xamarin.Forms.Application.Current.Resources["Locator"];
            ConfiguracionOpenPay config = await locator.OpenpayHelper.ObtenerConfiguracionOpenpayAsync();
            using (var httpClient = new HttpClient())
            {
                var peticion = new HttpRequestMessage(metodo, $"{config.Url?.TrimEnd('/')}/v1/{config.MerchantId}/{ruta}");
                peticion.Headers.Authorization = new AuthenticationHeaderValue("Basic", Convert.ToBase64String(Encoding.UTF8.GetBytes($"{config.ApiKey}:")));
                if (json != null)
                {
                    peticion.Content = new StringContent(json, Encoding.UTF8, "application/json");
                }
                HttpResponseMessage respuesta;
                try
                {
                    respuesta = await httpClient.SendAsync(peticion, ct);
                }
                catch (OperationCanceledException)
                {
                    throw new CancelTaskException();
                }
                catch (Exception ex) when (ex is HttpRequestException || ex is InvalidOperationException)
                {
                    throw new ServiceConectivityException();
                }
                var contenido = await respuesta.Content.ReadAsStringAsync();
                if (!respuesta.IsSuccessStatusCode)
                {
                    throw new ServiceOpenPayException((string)JObject.Parse(contenido)["description"]);
                }
                return JsonConvert.DeserializeObject<Token>(contenido);
            }
        }
    }
}
