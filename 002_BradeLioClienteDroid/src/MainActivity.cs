/*
 * Hosts the shared Xamarin.Forms app in one portrait, single-top activity and sets up platform
 * plugins before the app loads. OnCreate runs the renderer and plugin inits, loads App, then
 * subscribes SetVisibilityIcon to the detail NavigationPage so the toolbar logo follows the
 * current page. OnPostCreate finds that logo after the toolbar exists and sets its first state.
 * Back presses either send the task to the background or return to the first menu item. Card scan
 * results are sent through MessagingCenter before the modal page on top is popped.
 */
using Android.App;
using Android.Content.PM;
using Android.OS;
using Android.Runtime;
using Plugin.Fingerprint;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using Android.Content;
using Plugin.FirebasePushNotification;
using BradeLio.Cliente.Droid.Controls;
using BradeLio.Cliente.Models.Objetos;
using Card.IO;
using BradeLio.Cliente.ViewModels;
using BradeLio.Cliente.Views;
using Android.Views;
using Android.Widget;
using BradeLio.Cliente.Models.Enumerators;

namespace BradeLio.Cliente.Droid
{
    [Activity(Label = "BradeLio.Cliente.Android", Icon = "@mipmap/App_Icon", Theme = "@style/IxvanixSplash", LaunchMode = LaunchMode.SingleTop, MainLauncher = false, ScreenOrientation = ScreenOrientation.Portrait, ConfigurationChanges = ConfigChanges.ScreenSize | ConfigChanges.Orientation)]
    public class MainActivity : FormsAppCompatActivity
    {
        /// <summary>
        /// Assigned in OnCreate; the fingerprint resolver reads it lazily, so it yields the
        /// activity at prompt time.
        /// </summary>
        internal static MainActivity Instance { get; private set; }
        /// <summary>
        /// Stays null until OnPostCreate; SetVisibilityIcon writes its visibility.
        /// </summary>
        ImageView icon;
        protected override void OnCreate(Bundle bundle)
        {

            // Both layouts must be set before base.OnCreate, which inflates them.
            TabLayoutResource = Resource.Layout.Tabbar;
            ToolbarResource = Resource.Layout.Toolbar;
            base.OnCreate(bundle);

            CrossFingerprint.SetDialogFragmentType<MyCustomDialogFragment>();
            CrossFingerprint.SetCurrentActivityResolver(() => Instance);

            // Must run before LoadApplication and before the Forms renderers below are used.
            global::Xamarin.Forms.Forms.Init(this, bundle);

            OpenpayAndroidImpl.Init(this);

            Lottie.Forms.Droid.AnimationViewRenderer.Init();

            CarouselView.FormsPlugin.Android.CarouselViewRenderer.Init();

            Instance = this;
            // The casts that follow require App's MainPage to be a MasterDetailPage whose Detail
            // is a NavigationPage; otherwise they throw InvalidCastException.
            LoadApplication(new App());

            // Handles a notification that launched the activity; with SingleTop, later
            // notifications arrive through OnNewIntent.
            FirebasePushNotificationManager.ProcessIntent(this, Intent, true);

            ((NavigationPage)((MasterDetailPage)global::Xamarin.Forms.Application.Current.MainPage).Detail).Popped += SetVisibilityIcon;
            ((NavigationPage)((MasterDetailPage)global::Xamarin.Forms.Application.Current.MainPage).Detail).Pushed += SetVisibilityIcon;
            ((NavigationPage)((MasterDetailPage)global::Xamarin.Forms.Application.Current.MainPage).Detail).PoppedToRoot += SetVisibilityIcon;
        }

        protected override void OnPostCreate(Bundle savedInstanceState)
        {
            base.OnPostCreate(savedInstanceState);
            var toolbar = FindViewById<Android.Support.V7.Widget.Toolbar>(Resource.Id.toolbar);


            icon = toolbar.FindViewById<ImageView>(Resource.Id.imageIxvanixIcon);


            // Passes nulls because the handler ignores its arguments and reads the current page
            // directly.
            SetVisibilityIcon(null, null);
        }

        private void SetVisibilityIcon(object sender, NavigationEventArgs args)
        {
            var page = ((NavigationPage)((MasterDetailPage)global::Xamarin.Forms.Application.Current.MainPage).Detail).CurrentPage;

            // Exact type match, so a subclass of InicioPage still hides the logo; Invisible keeps
            // its toolbar space.
            if (page.GetType() == typeof(InicioPage))
                icon.Visibility = ViewStates.Visible;
            else
                icon.Visibility = ViewStates.Invisible;       
        }

        protected override void OnNewIntent(Intent intent)
        {
            base.OnNewIntent(intent);
            FirebasePushNotificationManager.ProcessIntent(this, intent, true);
        }

        public override void OnBackPressed()
        {
            // Only when the menu is closed and the stack holds just its root page: on the listed
            // pages the app goes to the background; on any other root it switches to menu item 0.
            if (!App.MasterDetail.IsPresented && App.MasterDetail.Detail.Navigation.NavigationStack.Count == 1)
            {
                var detail = App.MasterDetail.Detail as NavigationPage;
                if (detail != null)
                {
                    if (detail.CurrentPage is InicioPage || detail.CurrentPage is MainPage 
                        || detail.CurrentPage is SliderPage || detail.CurrentPage is RegistroUltimoPasoPage)
                    {
                        // Backgrounds the task instead of finishing the activity, so the app state
                        // survives.
                        this.MoveTaskToBack(true);
                        return;
                    }

                }


                Device.BeginInvokeOnMainThread(() =>
                {
                    // Does nothing if no handler has been registered.
                    MenuViewModel.SeleccionarItemAction?.Invoke((int)MenuOpciones.Inicio);
                });

            }
            else
            {
                var detail = App.MasterDetail.Detail as NavigationPage;
                // Even with the menu open or pages stacked, back never leaves
                // RegistroUltimoPasoPage.
                if (detail != null && detail.CurrentPage is RegistroUltimoPasoPage)
                    this.MoveTaskToBack(true);
                else
                    base.OnBackPressed();
            }

        }

        /// <summary>
        /// Handles every result the same way, whatever requestCode or resultCode is.
        /// </summary>
        protected override void OnActivityResult(int requestCode, Result resultCode, Intent data)
        {
            base.OnActivityResult(requestCode, resultCode, data);
            CardScanDTO Tarjeta = new CardScanDTO();
            
            if (data != null)
            {
                var result = data.GetParcelableExtra(CardIOActivity.ExtraScanResult).JavaCast<CreditCard>();
                Tarjeta.CardNumber = result.CardNumber;
                Tarjeta.Cvv = result.Cvv;
                // Pads the month to two digits, e.g. 3 becomes "03".
                Tarjeta.ExpirationMonth = string.Format("{0:00}", result.ExpiryMonth);
                // Keeps the last two year digits, e.g. 2027 gives "27"; the format then passes the
                // string through unchanged.
                Tarjeta.ExpirationYear = string.Format("{0:00}", result.ExpiryYear.ToString().Substring(2));
                Tarjeta.RedactedCardNumber = result.RedactedCardNumber;
                Tarjeta.CardHolderName = result.CardholderName;
                
                // Subscribers to "EscaneoCorrecto" for CardScanDTO get the filled card.
                MessagingCenter.Send<CardScanDTO>(Tarjeta, "EscaneoCorrecto");
                
            }

            // Pops the top modal page even when no data came back, so a cancelled scan also closes
            // it.
            Device.BeginInvokeOnMainThread(() => {
                App.MasterDetail.Detail.Navigation.PopModalAsync();
            });

        }


    }
}
