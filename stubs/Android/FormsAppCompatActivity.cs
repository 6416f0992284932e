// Stands in for Xamarin.Forms.Platform.Android.FormsAppCompatActivity (5.0.0.2662): LoadApplication, the
// application lifecycle it derives from the activity's (OnCreate+OnStart: SendStart, OnRestart+OnStart:
// SendResume, OnPause+OnStop: SendSleep) and the back key handed to the page on top.
using System;
using Android.App;
using Android.OS;

namespace Xamarin.Forms.Platform.Android
{
    public class FormsAppCompatActivity : Activity
    {
        enum Estado
        {
            Ninguno,
            OnCreate,
            OnStart,
            OnRestart,
            OnResume,
            OnPause,
            OnStop
        }

        Application aplicacion;
        Estado anterior, actual;

        public static int TabLayoutResource { get; set; }

        public static int ToolbarResource { get; set; }

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            Cambiar(Estado.OnCreate);
        }

        protected override void OnStart()
        {
            base.OnStart();
            Cambiar(Estado.OnStart);
        }

        protected override void OnRestart()
        {
            base.OnRestart();
            Cambiar(Estado.OnRestart);
        }

        protected override void OnResume()
        {
            base.OnResume();
            Cambiar(Estado.OnResume);
        }

        protected override void OnPause()
        {
            base.OnPause();
            Cambiar(Estado.OnPause);
        }

        protected override void OnStop()
        {
            base.OnStop();
            Cambiar(Estado.OnStop);
        }

        protected void LoadApplication(Application application)
        {
            if (actual != Estado.OnCreate)
            {
                throw new InvalidOperationException("Activity.OnCreate must be called before LoadApplication.");
            }
            aplicacion = application;
            Application.Current = application;
        }

        /// <summary>
        /// The page on top handles the key (a modal page is popped, the Detail NavigationPage pops); an open
        /// menu is closed first, as the drawer does; when nothing handles it the activity finishes.
        /// </summary>
        public override void OnBackPressed()
        {
            var pagina = aplicacion?.MainPage;
            var modales = pagina?.Navigation.ModalStack;
            if (modales?.Count > 0)
            {
                pagina = modales[modales.Count - 1];
            }
            if (pagina is MasterDetailPage maestroDetalle && maestroDetalle.IsPresented)
            {
                maestroDetalle.IsPresented = false;
                return;
            }
            if (pagina?.SendBackButtonPressed() == true)
            {
                return;
            }
            base.OnBackPressed();
        }

        void Cambiar(Estado estado)
        {
            anterior = actual;
            actual = estado;
            if (aplicacion == null)
            {
                return;
            }
            if (anterior == Estado.OnCreate && actual == Estado.OnStart)
            {
                aplicacion.SendStart();
            }
            else if (anterior == Estado.OnRestart && actual == Estado.OnStart)
            {
                aplicacion.SendResume();
            }
            else if (anterior == Estado.OnPause && actual == Estado.OnStop)
            {
                aplicacion.SendSleep();
            }
        }
    }
}
