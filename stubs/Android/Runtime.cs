// Stands in for Android.Runtime of Mono.Android: the Java-object marker, JavaCast and the resource-id updater.
namespace Android.Runtime
{
    public interface IJavaObject
    {
    }

    public static class Extensions
    {
        /// <summary>
        /// There is no Java peer to convert: the object already is the managed type asked for.
        /// </summary>
        public static TResult JavaCast<TResult>(this IJavaObject instance) where TResult : class, IJavaObject
        {
            return (TResult)instance;
        }
    }

    public static class ResourceIdManager
    {
        /// <summary>
        /// Library resource ids are already final here; nothing to update.
        /// </summary>
        public static void UpdateIdValues()
        {
        }
    }
}
