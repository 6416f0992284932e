using System;

namespace BradeLio.Cliente.Exceptions
{
    /// <summary>
    /// The device has no network, so the request was not sent. Callers show AppResources.SinConexionRed.
    /// </summary>
    public class ServiceConectivityException : Exception
    {
    }
}
