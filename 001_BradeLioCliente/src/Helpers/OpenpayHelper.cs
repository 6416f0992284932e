/*
 * Fetches the Openpay configuration from the payment-method service as an encrypted string,
 * decrypts it with ClaseCifrado and deserializes the resulting JSON into a ConfiguracionOpenPay.
 * Failures are shown to the user as alerts rather than thrown, so callers only receive the
 * returned object.
 */
using BradeLio.Cliente.Exceptions;
using BradeLio.Cliente.Models.Openpay;
using BradeLio.Cliente.Models.Services;
using BradeLio.Cliente.Resources;
using BradeLio.Cliente.Services.FormaPago;
using Newtonsoft.Json;
using System;
using System.Threading.Tasks;

namespace BradeLio.Cliente.Helpers
{
    public class OpenpayHelper
    {
        readonly IFormaPagoService formaPagoService;

        public OpenpayHelper(IFormaPagoService formaPagoService)
        {
            this.formaPagoService = formaPagoService;
        }

        public async Task<ConfiguracionOpenPay> ObtenerConfiguracionOpenpayAsync()
        {
            // Starting from a default instance means a null service result, a null Dato, a
            // cancellation or any handled exception still returns this empty configuration.
            var configOpenpay = new ConfiguracionOpenPay();
            try
            {
                ResultadoServicio<string> resultadoCifrado = await formaPagoService.ObtenerConfiguracionOpenpayAsync();
                if (resultadoCifrado != null && resultadoCifrado.Dato != null)
                {
                    // The service returns ciphertext, so decryption must come before JSON
                    // deserialization.
                    string configOpenpayDescifrada = ClaseCifrado.DescifraString(resultadoCifrado.Dato);
                    configOpenpay = JsonConvert.DeserializeObject<ConfiguracionOpenPay>(configOpenpayDescifrada);
                }
            }
            catch (ServiceConectivityException)
            {
                await App.NotificationService.MostrarAlertaAsync(AppResources.TituloNotificacion, AppResources.SinConexionRed);
            }
            catch(CancelTaskException)
            {

            }
            catch (Exception ex)
            {
                await App.NotificationService.MostrarAlertaAsync(AppResources.TituloNotificacion, ex.Message);
            }
            return configOpenpay;
        }
    }
}
