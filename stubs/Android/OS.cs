// Stands in for Android.OS of Mono.Android: Bundle, Build.VERSION.SdkInt and IParcelable.
namespace Android.OS
{
    public class Bundle : Java.Lang.Object
    {
    }

    public interface IParcelable : Android.Runtime.IJavaObject
    {
    }

    public enum BuildVersionCodes
    {
        JellyBean = 16,
        P = 28
    }

    public static class Build
    {
        public static class VERSION
        {
            /// <summary>
            /// The stand-in device runs Android 9 (API 28).
            /// </summary>
            public static BuildVersionCodes SdkInt => BuildVersionCodes.P;
        }
    }
}
