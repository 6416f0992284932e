/*
 * A WebView subclass that adds no members or behaviour.
 */
using Xamarin.Forms;

namespace BradeLio.Cliente.Controls
{
    public class PersonalizadoWebView : WebView
    {
        public PersonalizadoWebView()
        {

        }
    }
}
