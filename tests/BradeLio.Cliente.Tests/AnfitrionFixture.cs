using System;
using System.IO;
using BradeLio.Host;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace BradeLio.Cliente.Tests
{
    /// <summary>
    /// One app per test process, started as the start command does (stubs/Host), with its settings in a
    /// fresh folder.
    /// </summary>
    public class AnfitrionFixture
    {
        public AnfitrionFixture()
        {
            Anfitrion = new Anfitrion(Path.Combine(Path.GetTempPath(), "bradelio-pruebas-" + Guid.NewGuid().ToString("N")));
            Anfitrion.Iniciar();
        }

        public Anfitrion Anfitrion { get; }
    }

    [CollectionDefinition("App")]
    public class AppCollection : ICollectionFixture<AnfitrionFixture>
    {
    }
}
