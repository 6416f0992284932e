using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using BradeLio.Cliente.Helpers.Configuracion;
using BradeLio.Host;
using BradeLio.Servidor;
using Microsoft.AspNetCore.Builder;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace BradeLio.Cliente.Tests
{
    /// <summary>
    /// One stand-in server and one app per test process: the server on a free port of 127.0.0.1, the app's
    /// settings pointed at it, and the app started as the start command does (stubs/Host), with its saved
    /// settings in a fresh folder.
    /// </summary>
    public class AnfitrionFixture
    {
        public AnfitrionFixture()
        {
            var escucha = new TcpListener(IPAddress.Loopback, 0);
            escucha.Start();
            int puerto = ((IPEndPoint)escucha.LocalEndpoint).Port;
            escucha.Stop();
            Web = Servidor.Servidor.Crear(new[] { "--urls", $"http://127.0.0.1:{puerto}" });
            Web.Use(async (contexto, siguiente) =>
            {
                Interlocked.Increment(ref peticionesEnCurso);
                try
                {
                    if (RutaCaida != null && contexto.Request.Path.Value.EndsWith(RutaCaida))
                    {
                        contexto.Response.StatusCode = 500;
                        return;
                    }
                    await siguiente();
                }
                finally
                {
                    ultimaRespuesta = DateTime.UtcNow;
                    Interlocked.Decrement(ref peticionesEnCurso);
                }
            });
            Web.StartAsync().GetAwaiter().GetResult();
            var config = Configuracion.Config;
            foreach (var propiedad in new[] { nameof(config.UrlAuthBase), nameof(config.UrlApiBase), nameof(config.UrlReporte), nameof(config.UrlAdmin) })
            {
                var url = (string)config.GetType().GetProperty(propiedad).GetValue(config);
                config.GetType().GetProperty(propiedad).SetValue(config, new UriBuilder(url) { Port = puerto }.Uri.ToString().TrimEnd('/') + (url.EndsWith("/") ? "/" : string.Empty));
            }
            Carpeta = Path.Combine(Path.GetTempPath(), "bradelio-pruebas-" + Guid.NewGuid().ToString("N"));
            Anfitrion = new Anfitrion(Carpeta);
            Anfitrion.Iniciar();
        }

        int peticionesEnCurso;
        DateTime ultimaRespuesta;

        public Anfitrion Anfitrion { get; }

        /// <summary>
        /// No request in flight and none answered in the last 300 ms: what the app's pages started is done.
        /// </summary>
        public bool ServidorQuieto => peticionesEnCurso == 0 && DateTime.UtcNow - ultimaRespuesta > TimeSpan.FromMilliseconds(300);

        public WebApplication Web { get; }

        /// <summary>
        /// A route (the end of its path) the server answers with an error, as a failed call; null: none.
        /// </summary>
        public string RutaCaida { get; set; }

        public string Carpeta { get; }

        public Estado Estado => Servidor.Servidor.Estado;
    }

    [CollectionDefinition("App")]
    public class AppCollection : ICollectionFixture<AnfitrionFixture>
    {
    }
}
