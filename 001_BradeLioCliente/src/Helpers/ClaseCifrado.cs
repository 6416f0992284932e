using BradeLio.Cliente.Contracts;
using Xamarin.Forms;

namespace BradeLio.Cliente.Helpers
{
    /// <summary>
    /// Ciphers and deciphers text with the platform's IAESEncryption (passwords sent to the
    /// services, the Openpay settings they return).
    /// </summary>
    public static class ClaseCifrado
    {
        public static string CifraString(string cadena)
        {
            return DependencyService.Get<IAESEncryption>().Encrypt(cadena);
        }

        public static string DescifraString(string cadena)
        {
            return DependencyService.Get<IAESEncryption>().Decrypt(cadena);
        }
    }
}
