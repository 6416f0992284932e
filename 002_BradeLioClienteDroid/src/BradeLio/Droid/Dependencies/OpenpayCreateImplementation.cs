/*
 * Supplies a factory whose CreateOpenpay returns a new OpenpayImplementation as the IOpenpay on
 * every call.
 */
using BradeLio.Cliente.Contracts;
using BradeLio.Cliente.Droid;

[assembly: Xamarin.Forms.Dependency(typeof(BradeLio.Droid.Dependencies.OpenpayCreateImplementation))]

namespace BradeLio.Droid.Dependencies
{
    public class OpenpayCreateImplementation : IImplementation
    {
        public IOpenpay CreateOpenpay()
        {
            return new OpenpayImplementation();
        }
    }
}
