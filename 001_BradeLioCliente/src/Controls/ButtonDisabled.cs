using Xamarin.Forms;

namespace BradeLio.Cliente.Controls
{
    /// <summary>
    /// Adds nothing to Button; a distinct type so the platform renderer can draw the disabled
    /// state.
    /// </summary>
    public class ButtonDisabled : Button
    {
    }
}
