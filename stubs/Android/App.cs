// Stands in for Android.App of Mono.Android and for the part of Android that runs activities: [Activity], Activity
// (lifecycle, intents, results, views by id, back key, moving the task to the background) and DialogFragment.
// The lifecycle methods are driven from the Perform* methods, as Android's ActivityThread does; everything runs on
// the main loop (Xamarin.Forms.Platform.Android.BuclePrincipal).
using System;
using System.Collections.Generic;
using System.Reflection;
using Android.Content;
using Android.OS;
using Android.Views;
using Xamarin.Forms.Platform.Android;

namespace Android.App
{
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ActivityAttribute : Attribute
    {
        public string Label { get; set; }
        public string Icon { get; set; }
        public string Theme { get; set; }
        public bool MainLauncher { get; set; }
        public bool NoHistory { get; set; }
        public Android.Content.PM.LaunchMode LaunchMode { get; set; }
        public Android.Content.PM.ScreenOrientation ScreenOrientation { get; set; }
        public Android.Content.PM.ConfigChanges ConfigurationChanges { get; set; }
    }

    public enum Result
    {
        Canceled = 0,
        FirstUser = 1,
        Ok = -1
    }

    public class Activity : Context
    {
        readonly Dictionary<int, View> vistas = new Dictionary<int, View>();
        Result codigoResultado = Result.Canceled;
        Intent datosResultado;

        /// <summary>
        /// The activity in the foreground; null once the last one has finished.
        /// </summary>
        public static Activity Actual { get; private set; }

        /// <summary>
        /// True after MoveTaskToBack, until the task is brought back (Anfitrion.Reanudar).
        /// </summary>
        public static bool TareaEnSegundoPlano { get; private set; }

        public Intent Intent { get; set; } = new Intent();

        public bool IsFinishing { get; private set; }

        /// <summary>
        /// Creates the activity the intent names and runs it to the foreground, pausing and stopping the one
        /// that started it (finished too when it is NoHistory).
        /// </summary>
        public static Activity Lanzar(Intent intent, Activity anterior = null)
        {
            var nueva = (Activity)Activator.CreateInstance(intent.Component);
            nueva.Intent = intent;
            anterior?.PerformPause();
            Actual = nueva;
            nueva.PerformCreate(null);
            nueva.PerformStart();
            nueva.PerformPostCreate(null);
            nueva.PerformResume();
            if (anterior != null)
            {
                anterior.PerformStop();
                if (anterior.GetType().GetCustomAttribute<ActivityAttribute>()?.NoHistory == true)
                {
                    anterior.Finish();
                }
            }
            return nueva;
        }

        /// <summary>
        /// Brings a task that was moved to the background back to the foreground.
        /// </summary>
        public static void TraerAlFrente()
        {
            if (TareaEnSegundoPlano && Actual != null)
            {
                TareaEnSegundoPlano = false;
                Actual.PerformRestart();
                Actual.PerformStart();
                Actual.PerformResume();
            }
        }

        public void PerformCreate(Bundle savedInstanceState) => OnCreate(savedInstanceState);
        public void PerformStart() => OnStart();
        public void PerformPostCreate(Bundle savedInstanceState) => OnPostCreate(savedInstanceState);
        public void PerformResume() => OnResume();
        public void PerformPause() => OnPause();
        public void PerformStop() => OnStop();
        public void PerformRestart() => OnRestart();
        public void PerformNewIntent(Intent intent) => OnNewIntent(intent);

        protected virtual void OnCreate(Bundle savedInstanceState)
        {
        }

        protected virtual void OnStart()
        {
        }

        protected virtual void OnPostCreate(Bundle savedInstanceState)
        {
        }

        protected virtual void OnResume()
        {
        }

        protected virtual void OnPause()
        {
        }

        protected virtual void OnStop()
        {
        }

        protected virtual void OnRestart()
        {
        }

        protected virtual void OnNewIntent(Intent intent)
        {
        }

        protected virtual void OnActivityResult(int requestCode, Result resultCode, Intent data)
        {
        }

        /// <summary>
        /// Finishes the activity; when it is the one in the foreground the task ends (the host stops).
        /// </summary>
        public virtual void OnBackPressed()
        {
            Finish();
        }

        public void Finish()
        {
            if (IsFinishing)
            {
                return;
            }
            IsFinishing = true;
            if (Actual == this)
            {
                PerformPause();
                PerformStop();
                Actual = null;
            }
        }

        public bool MoveTaskToBack(bool nonRoot)
        {
            if (Actual == this && !TareaEnSegundoPlano)
            {
                TareaEnSegundoPlano = true;
                Console.WriteLine("[android] la app pasa a segundo plano");
                PerformPause();
                PerformStop();
            }
            return true;
        }

        public void StartActivity(Intent intent)
        {
            BuclePrincipal.Publicar(() => Lanzar(intent, this));
        }

        /// <summary>
        /// Runs the started activity (it answers through SetResult and Finish) while this one is paused, then
        /// hands its result to OnActivityResult before resuming, in Android's order.
        /// </summary>
        public void StartActivityForResult(Intent intent, int requestCode)
        {
            BuclePrincipal.Publicar(() =>
            {
                var hija = (Activity)Activator.CreateInstance(intent.Component);
                hija.Intent = intent;
                PerformPause();
                hija.PerformCreate(null);
                OnActivityResult(requestCode, hija.codigoResultado, hija.datosResultado);
                PerformResume();
            });
        }

        public void SetResult(Result resultCode, Intent data = null)
        {
            codigoResultado = resultCode;
            datosResultado = data;
        }

        /// <summary>
        /// Stands in for the inflated layout: each id gives the same view every time.
        /// </summary>
        public T FindViewById<T>(int id) where T : View
        {
            if (!vistas.TryGetValue(id, out var vista))
            {
                vistas[id] = vista = (T)Activator.CreateInstance(typeof(T), this);
            }
            return (T)vista;
        }
    }

    public class DialogFragment : Java.Lang.Object
    {
        public virtual View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            return null;
        }
    }
}
