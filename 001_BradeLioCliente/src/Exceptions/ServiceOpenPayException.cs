using System;

namespace BradeLio.Cliente.Exceptions
{
    /// <summary>
    /// The card gateway (Openpay) refused the card; Content holds the gateway's text, shown after
    /// AppResources.ErrorOpenpay.
    /// </summary>
    public class ServiceOpenPayException : Exception
    {
        public ServiceOpenPayException(string content) : base(content)
        {
            Content = content;
        }

        public string Content { get; }
    }
}
