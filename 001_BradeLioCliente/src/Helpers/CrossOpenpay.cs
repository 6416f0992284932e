using BradeLio.Cliente.Contracts;
using Xamarin.Forms;

namespace BradeLio.Cliente.Helpers
{
    /// <summary>
    /// The card gateway (Openpay) of the platform, made by the IImplementation the platform
    /// registers in DependencyService; IsSupported is false when none is registered.
    /// </summary>
    public static class CrossOpenpay
    {
        static IOpenpay current;

        public static bool IsSupported
        {
            get { return Current != null; }
        }

        public static IOpenpay Current
        {
            get { return current ?? (current = DependencyService.Get<IImplementation>()?.CreateOpenpay()); }
        }
    }
}
