// Stands in for the Java bridge of Mono.Android (Java.Lang.Object, Java.Lang.Throwable and the Java exceptions the
// Android head catches). Nothing here talks to a JVM.
using System;

namespace Java.Lang
{
    public class Object : IDisposable, Android.Runtime.IJavaObject
    {
        public void Dispose()
        {
            Dispose(true);
        }

        protected virtual void Dispose(bool disposing)
        {
        }
    }

    public class Throwable : System.Exception
    {
    }

    public class Exception : Throwable
    {
    }
}

namespace Java.IO
{
    public class IOException : Java.Lang.Exception
    {
    }
}

namespace Java.Net
{
    public class SocketException : Java.IO.IOException
    {
    }
}
