/*
 * Fingerprint dialog fragment that keeps the base class's inflated layout and only replaces the
 * root view's background with a fixed color before returning it.
 */
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.OS;
using Android.Views;
using Plugin.Fingerprint.Dialog;

namespace BradeLio.Cliente.Droid.Controls
{
    public class MyCustomDialogFragment : FingerprintDialogFragment
    {
        //sobreescribo la función para ponerle el color de fondo
        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            var view = base.OnCreateView(inflater, container, savedInstanceState);
            view.Background = new ColorDrawable(Color.ParseColor("#DBDBDB"));
            return view;
        }
    }
}
