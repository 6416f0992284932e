/*
 * Starts the app by creating the shared notification and connectivity services, building a
 * side-menu layout and choosing its first screen from saved settings. Other pages navigate through
 * the static MasterDetail, and EstablecerPaginaRaizAsync swaps the navigation root through it. On
 * start, incoming push notifications become alerts through NotificationService, which must already
 * exist by then.
 */
using System.Threading.Tasks;
using BradeLio.Cliente.Helpers;
using BradeLio.Cliente.Resources;
using BradeLio.Cliente.Views;
using Plugin.FirebasePushNotification;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration;
using Xamarin.Forms.PlatformConfiguration.AndroidSpecific;
using Application = Xamarin.Forms.Application;

namespace BradeLio.Cliente
{
    public partial class App : Application
    {
        public static Notificacion NotificationService { get; set; }

        public static Conectividad ConectividadService { get; set; }

        /// <summary>
        /// Assigned only after CrearMasterDetailPage returns, so pages built inside it cannot use
        /// it in their constructors.
        /// </summary>
        public static MasterDetailPage MasterDetail { get; set; }

        public App()
        {
            InitializeComponent();
            Application.Current.On<Android>().UseWindowSoftInputModeAdjust(WindowSoftInputModeAdjust.Resize);

            // Runs before the start screen is chosen from Settings below.
            Settings.Clear();
            NotificationService =
                new Notificacion();
            ConectividadService = new
                Conectividad();

            MasterDetailPage masterDetailPage = CrearMasterDetailPage();
            MasterDetail = masterDetailPage;

            MainPage = masterDetailPage;
        }

        private MasterDetailPage CrearMasterDetailPage()
        {
            MasterDetailPage masterDetailPage = new MasterDetailPage()
            {
                IsGestureEnabled = false,
                MasterBehavior = MasterBehavior.Default,
                Master = new MenuPage()
            };

            Page paginaInicial;

            // A pending confirmation wins over everything; otherwise an empty last logged-in
            // number shows the slider, and any other value opens MainPage.
            if (Settings.ConfirmacionPendiente)
            {
                paginaInicial = new RegistroUltimoPasoPage();
            }
            else if (Settings.UltimoNumeroLogueado == string.Empty)
            {
                paginaInicial = new SliderPage();
            }
            else
            {
                paginaInicial = new MainPage();
            }

            masterDetailPage.Detail = new NavigationPage(paginaInicial)
            {
                BarTextColor = Color.White,
                BarBackgroundColor = (Color)Application.Current.Resources["ColorBarraNavegacion"]
            };

            return masterDetailPage;
        }

        public static async Task EstablecerPaginaRaizAsync(Page page)
        {
            // Swiping the menu open is enabled for every root except MainPage.
            MasterDetail.IsGestureEnabled = page?.GetType() != typeof(MainPage);
            // Inserting the page below the current root and popping to root leaves it alone on the
            // stack; e.g. [Slider, Ingreso] becomes [page, Slider, Ingreso], then [page].
            Page root = MasterDetail.Detail.Navigation.NavigationStack[0];
            MasterDetail.Detail.Navigation.InsertPageBefore(page, root);
            await MasterDetail.Detail.Navigation.PopToRootAsync();
            MasterDetail.Master.Icon = "icon_menu";
        }

        protected override void OnStart()
        {
            base.OnStart();

            if (CrossOpenpay.IsSupported)
            {
                // Not awaited, so OnStart continues without waiting for the session id.
                CrossOpenpay.Current.CreateDeviceSessionIdAsync().ConfigureAwait(false);
            }

            // Keys are tried in the order body, aps.alert, aps.alert.body; only the first one
            // found is shown, and a payload with none of them shows no alert. Each alert is posted
            // to the main thread because it is UI work.
            CrossFirebasePushNotification.Current.OnNotificationReceived += (s, p) =>
            {
                if (p.Data.ContainsKey("body"))
                {
                    Device.BeginInvokeOnMainThread(async () =>
                    {
                        await NotificationService.MostrarAlertaAsync(AppResources.TituloNotificacion, $"{p.Data["body"]}");
                    });
                }
                else if (p.Data.ContainsKey("aps.alert"))
                {
                    Device.BeginInvokeOnMainThread(async () =>
                    {
                        await NotificationService.MostrarAlertaAsync(AppResources.TituloNotificacion, $"{p.Data["aps.alert"]}");
                    });
                }
                else if (p.Data.ContainsKey("aps.alert.body"))
                {
                    Device.BeginInvokeOnMainThread(async () =>
                    {
                        await NotificationService.MostrarAlertaAsync(AppResources.TituloNotificacion, $"{p.Data["aps.alert.body"]}");
                    });
                }
            };
        }

        protected override void OnSleep()
        {
        }

        protected override void OnResume()
        {
        }
    }
}
