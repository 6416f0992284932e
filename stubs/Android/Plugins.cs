// Stands in for the Android side of the plugins the head calls: Card.IO (the card scanner activity and its
// result), Plugin.Fingerprint.Dialog (the fingerprint dialog fragment), Lottie.Forms.Droid and
// CarouselView.FormsPlugin.Android (renderer registration). There is no camera: the scanner answers "cancelled"
// unless a test puts a card in CardIOActivity.SiguienteTarjeta.
using Android.App;
using Android.Content;
using Android.OS;
using Android.Views;

namespace Card.IO
{
    public class CardIOActivity : Activity
    {
        public const string ExtraScanResult = "io.card.payment.scanResult";

        /// <summary>
        /// The card the next scan reads (used once); null means the user cancels the scan.
        /// </summary>
        public static CreditCard SiguienteTarjeta { get; set; }

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            var tarjeta = SiguienteTarjeta;
            SiguienteTarjeta = null;
            if (tarjeta == null)
            {
                SetResult(Result.Canceled);
            }
            else
            {
                SetResult(Result.Ok, new Intent().PutExtra(ExtraScanResult, tarjeta));
            }
            Finish();
        }
    }

    public class CreditCard : Java.Lang.Object, IParcelable
    {
        public string CardNumber { get; set; }

        public string Cvv { get; set; }

        public string RedactedCardNumber { get; set; }

        public string CardholderName { get; set; }

        public int ExpiryMonth { get; set; }

        public int ExpiryYear { get; set; }
    }
}

namespace Plugin.Fingerprint.Dialog
{
    public class FingerprintDialogFragment : DialogFragment
    {
        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            return new View(Activity.Actual);
        }
    }
}

namespace Lottie.Forms.Droid
{
    public class AnimationViewRenderer
    {
        public static void Init()
        {
        }
    }
}

namespace CarouselView.FormsPlugin.Android
{
    public class CarouselViewRenderer
    {
        public static void Init()
        {
        }
    }
}
