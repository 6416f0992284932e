/*
 * Stores the host activity on OpenpayImplementation at startup and throws ArgumentNullException
 * when it is null.
 */
using System;

namespace BradeLio.Cliente.Droid
{
    public static class OpenpayAndroidImpl
    {
        public static void Init(Android.App.Activity activity)
        {
            OpenpayImplementation.Activity = activity ?? throw new ArgumentNullException("activity");
        }
    }
}
