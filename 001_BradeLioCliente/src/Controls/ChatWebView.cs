using Xamarin.Forms;

namespace BradeLio.Cliente.Controls
{
    /// <summary>
    /// Adds nothing to WebView; a distinct type for the chat page and platform renderers.
    /// </summary>
    public class ChatWebView : WebView
    {
    }
}
