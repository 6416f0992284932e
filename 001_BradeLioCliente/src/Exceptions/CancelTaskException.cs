using System;

namespace BradeLio.Cliente.Exceptions
{
    /// <summary>
    /// The request was cancelled, timed out or lost its connection. Callers swallow it silently.
    /// </summary>
    public class CancelTaskException : Exception
    {
    }
}
