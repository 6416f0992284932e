// Stands in for the Android device around the app: launches the launcher activity (the one marked MainLauncher),
// runs Android's main loop on its own thread, and lets the start program and the tests look at the screen, answer
// alerts, press back and run work on the main thread.
using System;
using System.Linq;
using System.Reflection;
using System.Threading;
using Android.App;
using Android.Content;
using BradeLio.Cliente.Droid;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Platform.Android;

namespace BradeLio.Host
{
    public class Anfitrion
    {
        static readonly TimeSpan LimitePorDefecto = TimeSpan.FromSeconds(15);
        static Thread hilo;

        /// <param name="carpetaDatos">Folder of the app's saved settings; null: BRADELIO_DATOS, else ./.bradelio-data.</param>
        public Anfitrion(string carpetaDatos = null)
        {
            AlmacenPropiedades.Carpeta = carpetaDatos ?? Environment.GetEnvironmentVariable("BRADELIO_DATOS") ?? ".bradelio-data";
        }

        /// <summary>
        /// The activity in the foreground (MainActivity once started).
        /// </summary>
        public Activity Actividad => Activity.Actual;

        /// <summary>
        /// The page on the screen.
        /// </summary>
        public Page PaginaActual => Ejecutar(() => Pantalla.Arriba);

        /// <summary>
        /// Answer each alert at once (cancel button, or accept if none); false: they wait for Responder.
        /// </summary>
        public bool ResponderAlertasSolo
        {
            get { return Pantalla.RespuestaAutomatica; }
            set { Pantalla.RespuestaAutomatica = value; }
        }

        /// <summary>
        /// Starts the main thread (once per process) and launches the app as the launcher does; returns once
        /// MainActivity has been created and the first page is on screen. After Detener it starts the app again.
        /// </summary>
        public void Iniciar()
        {
            if (hilo == null)
            {
                hilo = new Thread(BuclePrincipal.Ejecutar) { IsBackground = true, Name = "main" };
                hilo.Start();
            }
            var lanzador = typeof(MainActivity).Assembly.GetTypes().First(t => t.GetCustomAttribute<ActivityAttribute>()?.MainLauncher == true);
            var vistas = Ejecutar(() => Pantalla.Historial.Count);
            Ejecutar(() => Activity.Lanzar(new Intent(null, lanzador)));
            EsperarHasta(() => Activity.Actual is MainActivity && Pantalla.Historial.Count > vistas);
        }

        /// <summary>
        /// Runs the work on the main thread and waits for it; its exception is thrown here.
        /// </summary>
        public T Ejecutar<T>(Func<T> funcion)
        {
            if (BuclePrincipal.EnHiloPrincipal)
            {
                return funcion();
            }
            T resultado = default;
            Exception error = null;
            using (var hecho = new ManualResetEventSlim())
            {
                BuclePrincipal.Publicar(() =>
                {
                    try
                    {
                        resultado = funcion();
                    }
                    catch (Exception ex)
                    {
                        error = ex;
                    }
                    hecho.Set();
                });
                hecho.Wait();
            }
            if (error != null)
            {
                throw error;
            }
            return resultado;
        }

        public void Ejecutar(Action accion)
        {
            Ejecutar(() =>
            {
                accion();
                return true;
            });
        }

        /// <summary>
        /// Lets the main loop run until the condition (checked on the main thread) holds or the time is up
        /// (15 s by default); answers whether it holds.
        /// </summary>
        public bool EsperarHasta(Func<bool> condicion, TimeSpan? limite = null)
        {
            var hasta = DateTime.UtcNow + (limite ?? LimitePorDefecto);
            while (!Ejecutar(condicion))
            {
                if (DateTime.UtcNow > hasta)
                {
                    return false;
                }
                Thread.Sleep(20);
            }
            return true;
        }

        /// <summary>
        /// Waits for the page on screen to be of type T and returns it (null when the time is up).
        /// </summary>
        public T EsperarPagina<T>(TimeSpan? limite = null) where T : Page
        {
            return EsperarHasta(() => Pantalla.Arriba is T, limite) ? (T)PaginaActual : null;
        }

        /// <summary>
        /// Waits for an alert that is still unanswered and returns it (null when the time is up).
        /// </summary>
        public AlertArguments EsperarAlerta(TimeSpan? limite = null)
        {
            return EsperarHasta(() => Pantalla.AlertasPendientes.Any(), limite) ? Ejecutar(() => Pantalla.AlertasPendientes.First()) : null;
        }

        /// <summary>
        /// Every alert shown so far, answered or not.
        /// </summary>
        public AlertArguments[] Alertas => Ejecutar(() => Pantalla.Alertas.ToArray());

        /// <summary>
        /// Uris the app handed to the platform (a phone call is tel:...).
        /// </summary>
        public Uri[] UrisAbiertas => Ejecutar(() => Pantalla.UrisAbiertas.ToArray());

        public void Responder(AlertArguments alerta, bool aceptar)
        {
            Ejecutar(() => Pantalla.Responder(alerta, aceptar));
        }

        /// <summary>
        /// The Android back key.
        /// </summary>
        public void Atras()
        {
            Ejecutar(() => Activity.Actual.OnBackPressed());
        }

        /// <summary>
        /// Brings the app back after it went to the background (OnRestart, OnStart, OnResume).
        /// </summary>
        public void Reanudar()
        {
            Ejecutar(() => Activity.TraerAlFrente());
        }

        /// <summary>
        /// Finishes the app as Android does when the user leaves it (OnPause, OnStop: the app sleeps and
        /// saves its properties).
        /// </summary>
        public void Detener()
        {
            Ejecutar(() => Activity.Actual?.Finish());
        }

        /// <summary>
        /// Blocks until the app has finished (Detener, or back on a page that does not handle it).
        /// </summary>
        public void EsperarFin()
        {
            while (Ejecutar(() => Activity.Actual != null))
            {
                Thread.Sleep(100);
            }
        }
    }
}
