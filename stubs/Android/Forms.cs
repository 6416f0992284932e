// Stands in for Xamarin.Forms.Platform.Android's Forms.Init and the platform services it installs (5.0.0.2662):
// IPlatformServices for Android (main loop, timers, assemblies for DependencyService, hashes, named sizes, uris),
// Device.Info, the system resources and the storage behind Application.Properties (a JSON file in
// AlmacenPropiedades.Carpeta, so settings survive a restart).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Reflection;
using System.Security.Cryptography;
using System.Text;
using System.Text.Json;
using System.Threading;
using System.Threading.Tasks;
using Android.Content;
using Android.OS;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Platform.Android;

namespace Xamarin.Forms
{
    public static class Forms
    {
        [Obsolete("Context is obsolete as of version 2.5. Please use a local context instead.")]
        public static Context Context { get; private set; }

        public static bool IsInitialized { get; private set; }

        public static void Init(Context activity, Bundle bundle)
        {
            Context = activity;
            Device.PlatformServices = new ServiciosPlataforma(Ensamblados(activity.GetType().Assembly));
            Device.Info = new InfoDispositivo();
            // The idiom is fixed to phone here, whereas Xamarin.Forms on Android picks tablet or
            // phone from the device's smallest screen width.
            Device.SetIdiom(TargetIdiom.Phone);
            DependencyService.Register<ISystemResourcesProvider, RecursosSistema>();
            DependencyService.Register<IDeserializer, AlmacenPropiedades>();
            Registrar.RegisterAll(new[] { typeof(ExportRendererAttribute) });
            Pantalla.Instalar();
            IsInitialized = true;
        }

        /// <summary>
        /// The app's assemblies: the activity's and those it references, leaving out the framework's.
        /// </summary>
        static Assembly[] Ensamblados(Assembly inicio)
        {
            var lista = new List<Assembly> { typeof(Forms).Assembly };
            var pendientes = new Queue<Assembly>(new[] { inicio });
            while (pendientes.Count > 0)
            {
                var ensamblado = pendientes.Dequeue();
                if (lista.Contains(ensamblado))
                {
                    continue;
                }
                lista.Add(ensamblado);
                foreach (var nombre in ensamblado.GetReferencedAssemblies().Where(n => !n.Name.StartsWith("System") && !n.Name.StartsWith("Microsoft") && n.Name != "netstandard" && n.Name != "mscorlib"))
                {
                    pendientes.Enqueue(Assembly.Load(nombre));
                }
            }
            return lista.ToArray();
        }
    }
}

namespace Xamarin.Forms.Platform.Android
{
    class ServiciosPlataforma : IPlatformServices
    {
        static readonly HashSet<Timer> relojes = new HashSet<Timer>();
        readonly Assembly[] ensamblados;

        public ServiciosPlataforma(Assembly[] ensamblados)
        {
            this.ensamblados = ensamblados;
        }

        public bool IsInvokeRequired => !BuclePrincipal.EnHiloPrincipal;

        public string RuntimePlatform => Device.Android;

        /// <summary>
        /// This stub always reports light, whereas the Android platform reports dark when the
        /// system is in night mode.
        /// </summary>
        public OSAppTheme RequestedTheme => OSAppTheme.Light;

        public void BeginInvokeOnMainThread(Action action) => BuclePrincipal.Publicar(action);

        public Ticker CreateTicker() => new TickerAndroid();

        public Assembly[] GetAssemblies() => ensamblados;

        public string GetHash(string input) => GetMD5Hash(input);

        public string GetMD5Hash(string input) => Convert.ToHexString(MD5.HashData(Encoding.UTF8.GetBytes(input))).ToLowerInvariant();

        public double GetNamedSize(NamedSize size, Type targetElementType, bool useOldSizes)
        {
            switch (size)
            {
                case NamedSize.Micro: return 10;
                case NamedSize.Medium: return 18;
                case NamedSize.Large: return 22;
                case NamedSize.Body: return 16;
                case NamedSize.Caption: return 12;
                case NamedSize.Header: return 96;
                case NamedSize.Title: return 24;
                case NamedSize.Subtitle: return 16;
                default: return 14;
            }
        }

        public Color GetNamedColor(string name) => Color.Default;

        public Task<Stream> GetStreamAsync(Uri uri, CancellationToken cancellationToken) => new HttpClient().GetStreamAsync(uri, cancellationToken);

        /// <summary>
        /// This stub throws, while Xamarin.Forms on Android returns an isolated storage file for
        /// the app.
        /// </summary>
        public IIsolatedStorageFile GetUserStoreForApplication() => throw new NotSupportedException();

        public void OpenUriAction(Uri uri) => Pantalla.AbrirUri(uri);

        /// <summary>
        /// Posts the callback to the main loop every interval while it answers true.
        /// </summary>
        public void StartTimer(TimeSpan interval, Func<bool> callback)
        {
            Timer reloj = null;
            reloj = new Timer(_ => BuclePrincipal.Publicar(() =>
            {
                if (callback())
                {
                    reloj.Change(interval, Timeout.InfiniteTimeSpan);
                }
                else
                {
                    lock (relojes)
                    {
                        relojes.Remove(reloj);
                    }
                    reloj.Dispose();
                }
            }));
            lock (relojes)
            {
                relojes.Add(reloj);
            }
            reloj.Change(interval, Timeout.InfiniteTimeSpan);
        }

        public void QuitApplication() => global::Android.App.Activity.Actual?.Finish();

        /// <summary>
        /// This stub returns an empty request without measuring anything; on Android the native
        /// view is measured against the constraints.
        /// </summary>
        public SizeRequest GetNativeSize(VisualElement view, double widthConstraint, double heightConstraint) => new SizeRequest();
    }

    class TickerAndroid : Ticker
    {
        Timer reloj;

        protected override void EnableTimer()
        {
            reloj = new Timer(_ => BuclePrincipal.Publicar(() => SendSignals()), null, 16, 16);
        }

        protected override void DisableTimer()
        {
            reloj?.Dispose();
            reloj = null;
        }
    }

    class InfoDispositivo : DeviceInfo
    {
        /// <summary>
        /// These sizes and the scaling factor are fixed here, unlike Android, where they come from
        /// the display metrics and change with rotation.
        /// </summary>
        public override Size PixelScreenSize => new Size(1080, 1920);

        public override Size ScaledScreenSize => new Size(360, 640);

        public override double ScalingFactor => 3;
    }

    class RecursosSistema : ISystemResourcesProvider
    {
        /// <summary>
        /// This stub returns an empty dictionary, whereas on Android it holds the system styles,
        /// such as the title and body text styles.
        /// </summary>
        public IResourceDictionary GetSystemResources() => new ResourceDictionary();
    }

    /// <summary>
    /// Application.Properties kept in propiedades.json under Carpeta, each value with its type.
    /// </summary>
    public class AlmacenPropiedades : IDeserializer
    {
        public static string Carpeta { get; set; } = ".bradelio-data";

        static string Archivo => Path.Combine(Carpeta, "propiedades.json");

        public Task<IDictionary<string, object>> DeserializePropertiesAsync()
        {
            var propiedades = new Dictionary<string, object>();
            if (File.Exists(Archivo))
            {
                foreach (var propiedad in JsonSerializer.Deserialize<Dictionary<string, JsonElement[]>>(File.ReadAllText(Archivo)))
                {
                    var tipo = propiedad.Value[0].GetString();
                    propiedades[propiedad.Key] = tipo == null ? null : propiedad.Value[1].Deserialize(Type.GetType(tipo));
                }
            }
            return Task.FromResult<IDictionary<string, object>>(propiedades);
        }

        public Task SerializePropertiesAsync(IDictionary<string, object> properties)
        {
            Directory.CreateDirectory(Carpeta);
            File.WriteAllText(Archivo, JsonSerializer.Serialize(properties.ToDictionary(p => p.Key, p => new[] { p.Value?.GetType().AssemblyQualifiedName, p.Value })));
            return Task.CompletedTask;
        }
    }
}
