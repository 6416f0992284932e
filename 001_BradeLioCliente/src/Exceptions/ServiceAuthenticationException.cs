using System;

namespace BradeLio.Cliente.Exceptions
{
    /// <summary>
    /// The authentication service refused the request; Content holds its error_description, which
    /// the sign-in screens show to the user.
    /// </summary>
    public class ServiceAuthenticationException : Exception
    {
        public ServiceAuthenticationException(string content) : base(content)
        {
            Content = content;
        }

        public string Content { get; }
    }
}
