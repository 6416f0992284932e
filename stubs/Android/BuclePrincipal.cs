// Stands in for Android's main thread and its Looper: one queue of work run in order on one thread, with a
// SynchronizationContext that brings awaits back to it. The host runs it (Ejecutar) on the thread it makes the
// main thread.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Threading;

namespace Xamarin.Forms.Platform.Android
{
    public static class BuclePrincipal
    {
        static readonly BlockingCollection<Action> cola = new BlockingCollection<Action>();

        public static Thread Hilo { get; private set; }

        public static bool EnHiloPrincipal => Thread.CurrentThread == Hilo;

        /// <summary>
        /// Runs on the main thread after each piece of work and at least every 100 ms (the screen looks at
        /// what it shows).
        /// </summary>
        public static event Action Revisar;

        /// <summary>
        /// Exceptions that reached the loop (on a device they would end the app); each is also printed.
        /// </summary>
        public static List<Exception> Errores { get; } = new List<Exception>();

        public static void Publicar(Action accion)
        {
            cola.Add(accion);
        }

        /// <summary>
        /// Runs the loop on the calling thread, which becomes the main thread, for as long as the process lives.
        /// </summary>
        public static void Ejecutar()
        {
            Hilo = Thread.CurrentThread;
            SynchronizationContext.SetSynchronizationContext(new Contexto());
            while (true)
            {
                try
                {
                    if (cola.TryTake(out var accion, 100))
                    {
                        accion();
                    }
                    Revisar?.Invoke();
                }
                catch (Exception ex)
                {
                    Errores.Add(ex);
                    Console.WriteLine($"[error] {ex}");
                }
            }
        }

        class Contexto : SynchronizationContext
        {
            public override void Post(SendOrPostCallback d, object state)
            {
                Publicar(() => d(state));
            }
        }
    }
}
