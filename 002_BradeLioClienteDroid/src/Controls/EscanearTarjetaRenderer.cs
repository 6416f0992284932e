/*
 * Page renderer that starts the card scanning activity from the hosting Android activity as soon
 * as an EscanearTarjeta page is attached. The scan options are read from the page's cardIOConfig
 * and passed as intent extras. Android returns the scan result to the hosting activity's
 * OnActivityResult with request code 0, not to this renderer.
 */
using Xamarin.Forms.Platform.Android;
using Card.IO;
using Android.Content;
using BradeLio.Cliente.Droid.Controls;
using BradeLio.Cliente.Helpers.Configuracion;

[assembly: Xamarin.Forms.ExportRenderer(typeof(BradeLio.Cliente.Controls.EscanearTarjeta), typeof(EscanearTarjetaRenderer))]

namespace BradeLio.Cliente.Droid.Controls
{
    /// <summary>
    /// EscanearTarjetaRenderer
    /// </summary>
    public class EscanearTarjetaRenderer : PageRenderer
    {
        /// <summary>
        /// The attached page; the as cast leaves it null for any page that is not an
        /// EscanearTarjeta.
        /// </summary>
        BradeLio.Cliente.Controls.EscanearTarjeta control;
        Android.Content.Context context;

        /// <summary>
        /// Initializes a new instance of the <see cref="EscanearTarjetaRenderer"/> class.
        /// </summary>
        /// <param name="context">The context.</param>
        public EscanearTarjetaRenderer(Android.Content.Context context) : base(context)
        {
            this.context = context;
        }

        /// <summary>
        /// Called when [element changed].
        /// </summary>
        /// <param name="e">The e.</param>
        protected override void OnElementChanged(ElementChangedEventArgs<global::Xamarin.Forms.Page> e)
        {
            base.OnElementChanged(e);
            // The scan starts only on first attach. A replaced element or a detach (null Element)
            // returns without launching another scan.
            if (e.OldElement != null || Element == null)
            {
                return;
            }
            control = e.NewElement as BradeLio.Cliente.Controls.EscanearTarjeta;
            // StartActivityForResult needs an Activity, so the renderer's Context is cast to one.
            var activity = Context as Android.App.Activity;

            var scanIntent = new Intent(activity, typeof(CardIOActivity));
            scanIntent.PutExtra("io.card.payment.requireExpiry", control.cardIOConfig.RequireExpiry);
            scanIntent.PutExtra("io.card.payment.requireCVV", control.cardIOConfig.RequireCvv);
            scanIntent.PutExtra("io.card.payment.requirePostalCode", control.cardIOConfig.RequirePostalCode);
            scanIntent.PutExtra("io.card.payment.hideLogo", control.cardIOConfig.HideCardIOLogo);
            scanIntent.PutExtra("io.card.payment.requireCardholderName", control.cardIOConfig.CollectCardholderName);
            scanIntent.PutExtra("io.card.payment.scanInstructions", control.cardIOConfig.ScanInstructions);
            scanIntent.PutExtra("io.card.payment.intentSenderIsPayPal", false);
            // The language extra is added only when Localization is set, so a null or empty value
            // leaves the scanner's own default.
            if (!string.IsNullOrEmpty(control.cardIOConfig.Localization))
            {
                scanIntent.PutExtra("io.card.payment.languageOrLocale", control.cardIOConfig.Localization);
            }
            // Request code 0 is what identifies this scan when the result comes back to the
            // activity.
            activity.StartActivityForResult(scanIntent, 0);
        }
    }
}
