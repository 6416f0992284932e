/*
 * WebView renderer for pages whose current URL contains the configured admin URL. Such pages are
 * reloaded with the stored token in an Authorization header, and the view is tinted with the app's
 * ColorBarraNavegacion resource. Other URLs are left to the base renderer.
 */
using System;
using System.Collections.Generic;
using Android.Content;
using BradeLio.Cliente.Droid.Controls;
using BradeLio.Cliente.Helpers;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;

[assembly: ExportRenderer(typeof(BradeLio.Cliente.Controls.PersonalizadoWebView), typeof(PersonalizadoWebViewRenderer))]

namespace BradeLio.Cliente.Droid.Controls
{
    /// <seealso cref="Xamarin.Forms.Platform.Android.WebViewRenderer" />
    public class PersonalizadoWebViewRenderer : WebViewRenderer
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="PersonalizadoWebViewRenderer"/> class.
        /// </summary>
        /// <param name="context">The context.</param>
        public PersonalizadoWebViewRenderer(Context context) : base(context)
        {
        }

        /// <summary>
        /// Called when [element changed].
        /// </summary>
        /// <param name="e">The e.</param>
        protected override void OnElementChanged(ElementChangedEventArgs<WebView> e)
        {
            base.OnElementChanged(e);

            // Contains matches anywhere in the URL, so longer paths or query strings under the
            // admin URL also qualify; a null Url skips the block.
            if (Control.Url != null && Control.Url.Contains(Helpers.Configuracion.Configuracion.Config.UrlAdmin))
            {
                Dictionary<string, string> headers = new Dictionary<string, string>
                {
                    {"Authorization",Settings.Token},
                };
                // The resource indexer throws if ColorBarraNavegacion is missing, and the cast
                // throws if that resource is not a Color.
                Control.SetBackgroundColor(((Color)Application.Current.Resources["ColorBarraNavegacion"]).ToAndroid());
                // Reloading the same URL is what attaches the header; the token value is sent as
                // stored, with no scheme prefix added.
                Control.LoadUrl(Control.Url, headers);
            }
        }
    }
}
