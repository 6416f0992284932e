/*
 * Entry subclass that adds no behavior; its constructor only calls the base.
 */
using Xamarin.Forms;

namespace BradeLio.Cliente.Controls
{
    public class PersonalizadoEntry : Entry
    {
        #region Functions
        public PersonalizadoEntry() : base()
        {
        }
        #endregion
    }
}
