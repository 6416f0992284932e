using BradeLio.Cliente.Views;
using BradeLio.Host;
using Xunit;

namespace BradeLio.Cliente.Tests
{
    /// <summary>
    /// Account jobs: start-up choice, sign-in, registration, password, sign-out, session expiry.
    /// </summary>
    [Collection("App")]
    public class CuentaTests
    {
        readonly AnfitrionFixture fixture;
        readonly Anfitrion anfitrion;

        public CuentaTests(AnfitrionFixture fixture)
        {
            this.fixture = fixture;
            anfitrion = fixture.Anfitrion;
        }

        [Fact]
        public void IngresoConTelefonoYContraseniaLlegaAlAsistente()
        {
            string telefono = fixture.ClienteVigente();
            Assert.IsType<AsistentePage>(fixture.IniciarSesion(telefono));
        }
    }
}
