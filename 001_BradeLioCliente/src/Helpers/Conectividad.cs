using System.Net.NetworkInformation;

namespace BradeLio.Cliente.Helpers
{
    /// <summary>
    /// Tells whether the device has a network; requests are not sent without one.
    /// </summary>
    public class Conectividad
    {
        public bool ExisteConexion
        {
            get { return NetworkInterface.GetIsNetworkAvailable(); }
        }
    }
}
