/*
 * The launcher: shows the IxvanixSplash theme while the app starts, then opens MainActivity
 * (MainLauncher = false) and leaves no history.
 */
using Android.App;
using Android.Content;

namespace BradeLio.Cliente.Droid
{
    [Activity(Label = "BradeLio", Icon = "@mipmap/App_Icon", Theme = "@style/IxvanixSplash", MainLauncher = true, NoHistory = true)]
    public class SplashActivity : Activity
    {
        protected override void OnResume()
        {
            base.OnResume();
            StartActivity(new Intent(this, typeof(MainActivity)));
        }
    }
}
