/*
 * Drives the client app end to end through its account flows. Each test puts the app in a known
 * state through the shared fixture, acts on pages through the host object, and checks both the
 * screen and the fake server state the fixture holds. The private helpers tap menu rows, find the
 * biometrics switch, open the sign-in page from a wiped start, open the plan list and fill the
 * personal-data step, so the tests can chain them. Before an action a test records how many alerts
 * exist, so Mensajes sees only the alerts raised after it. Tests that edit server state directly
 * do so inside a lock on that state object.
 */
using System;
using System.IO;
using System.Linq;
using BradeLio.Cliente.Controls;
using BradeLio.Cliente.Helpers;
using BradeLio.Cliente.Resources;
using BradeLio.Cliente.ViewModels;
using BradeLio.Cliente.Views;
using BradeLio.Host;
using BradeLio.Servidor;
using Plugin.Fingerprint;
using Xamarin.Forms;
using Xunit;

namespace BradeLio.Cliente.Tests
{
    /// <summary>
    /// Account jobs: start-up choice, sign-in, registration, password, sign-out, session expiry.
    /// </summary>
    [Collection("App")]
    public class CuentaTests
    {
        /// <summary>
        /// Kept for resets, sign-ins and direct access to the fake server state.
        /// </summary>
        readonly AnfitrionFixture fixture;
        readonly Anfitrion anfitrion;

        /// <summary>
        /// xUnit gives every class in the "App" collection the same fixture instance and runs that
        /// collection's tests one at a time, so app state carries over from one test to the next
        /// unless a test resets it.
        /// </summary>
        public CuentaTests(AnfitrionFixture fixture)
        {
            this.fixture = fixture;
            anfitrion = fixture.Anfitrion;
        }

        /// <summary>
        /// The first page of the detail navigation stack, read through the host. Tests use it to
        /// see whether the app fell back to MainPage or is still rooted at a registration page.
        /// </summary>
        Page Raiz => anfitrion.Ejecutar(() => App.MasterDetail.Detail.Navigation.NavigationStack[0]);

        /// <summary>
        /// Messages of the alerts shown since the count <paramref name="desde"/>.
        /// </summary>
        string[] Mensajes(int desde) => anfitrion.Alertas.Skip(desde).Select(a => a.Message).ToArray();



        /// <summary>
        /// Taps the side menu's row with that name, as the list does when a row is touched.
        /// </summary>
        void Menu(string nombre)
        {
            // The row index is the option's position in the view model's list, so rows must follow
            // the list order; First throws if no option has that name.
            anfitrion.Ejecutar(() =>
            {
                var lista = anfitrion.Buscar<ListView>(App.MasterDetail.Master);
                var opciones = ((MenuViewModel)lista.BindingContext).ListaOpcionesMenu;
                // The row is tapped with a null item argument, as the list would do, so the menu's
                // own tap handling runs.
                lista.NotifyRowTapped(opciones.IndexOf(opciones.First(o => o.Nombre == nombre)), null);
            });
        }

        /// <summary>
        /// The biometrics switch of the side menu (its tap target and the switch).
        /// </summary>
        (View, CustomSwitch) InterruptorHuella()
        {
            return anfitrion.Ejecutar(() =>
            {
                var lista = anfitrion.Buscar<ListView>(App.MasterDetail.Master);
                var opciones = ((MenuViewModel)lista.BindingContext).ListaOpcionesMenu;
                // Single throws unless exactly one option is the biometrics row; the templated
                // cell at that same index holds the switch.
                var celda = lista.TemplatedItems[opciones.IndexOf(opciones.Single(o => o.IsFingerprint))];
                var interruptor = anfitrion.Buscar<CustomSwitch>(celda);
                // The switch's parent is returned as the tap target, and the switch itself is
                // returned so tests can read IsToggled.
                return ((View)interruptor.Parent, interruptor);
            });
        }

        IngresoPage AbrirIngreso()
        {
            // A wiped restart clears stored data, so the app opens on the slider instead of the
            // sign-in page.
            fixture.Reiniciar(borrar: true);
            anfitrion.Tocar(anfitrion.EsperarPagina<SliderPage>(), "YA TENGO CUENTA, INGRESAR");
            return anfitrion.EsperarPagina<IngresoPage>();
        }

        [Fact]
        public void IngresoRechazaErroresYPideAceptarTerminosNuevos()
        {
            string telefono = fixture.ClienteVigente();
            lock (fixture.Estado)
            {
                // Clearing the accepted-terms id makes the server treat the user as not having
                // accepted the current terms, so a good sign-in must ask for them.
                fixture.Estado.UsuarioPorTelefono(telefono).GuidTerminosAceptados = Guid.Empty;
            }
            var ingreso = AbrirIngreso();
            // Alerts raised before this point are ignored by Mensajes(alertas).
            var alertas = anfitrion.Alertas.Length;

            // With only the first nine characters of the phone entered, the sign-in button must
            // stay disabled.
            anfitrion.Ingresar(ingreso, telefono.Substring(0, 9), "Secreta123");
            Assert.False(anfitrion.Habilitado(ingreso, "INGRESAR"));

            anfitrion.Ingresar(ingreso, telefono, "Equivocada1");
            anfitrion.Pulsar(ingreso, "INGRESAR");
            Assert.True(anfitrion.EsperarHasta(() => Mensajes(alertas).Contains("El usuario o la contraseña son incorrectos.")));
            // After a rejected password the password entry must be empty again.
            Assert.Empty(anfitrion.Ejecutar(() => anfitrion.Buscar<Entry>(ingreso, e => e.IsPassword).Text));

            anfitrion.Ingresar(ingreso, null, "Secreta123");
            anfitrion.Pulsar(ingreso, "INGRESAR");
            var viewModel = (IngresoViewModel)ingreso.BindingContext;
            // A correct password with unaccepted terms switches the page into terms mode. The
            // terms text appears, INGRESAR is hidden, and CONFIRMAR stays disabled until the
            // acceptance text is tapped.
            Assert.True(anfitrion.EsperarHasta(() => viewModel.MostrarTerminos));
            Assert.True(anfitrion.Visible(anfitrion.Buscar<Label>(ingreso, l => l.Text == fixture.Estado.TerminosActuales.DescripcionTerminos)));
            Assert.False(anfitrion.Visible(anfitrion.Buscar<Button>(ingreso, b => b.Text == "INGRESAR")));
            Assert.False(anfitrion.Habilitado(ingreso, "CONFIRMAR"));
            anfitrion.Tocar(ingreso, "Acepto los Términos y Condiciones");
            anfitrion.Pulsar(ingreso, "CONFIRMAR");

            Assert.NotNull(anfitrion.EsperarPagina<AsistentePage>());
            // Confirming stores the current terms id on the server user.
            Assert.Equal(fixture.Estado.TerminosActuales.GuidTerminoCondicion, fixture.Estado.UsuarioPorTelefono(telefono).GuidTerminosAceptados);
        }

        [Fact]
        public void CerrarSesionYReiniciarLlevanAlIngresoConElNumeroGuardado()
        {
            string telefono = fixture.ClienteVigente();
            // The page returned by IniciarSesion offers the assistant; this option skips it so the
            // start page comes next.
            anfitrion.Tocar(fixture.IniciarSesion(telefono), "NO UTILIZAR EL ASISTENTE");
            anfitrion.EsperarInicio();

            Menu("Cerrar sesión");
            Assert.NotNull(anfitrion.EsperarPagina<IngresoPage>());
            Assert.IsType<MainPage>(Raiz);
            // Signing out leaves MainPage as the root and an empty stored token.
            Assert.Empty(anfitrion.Ejecutar(() => Settings.Token));

            fixture.Reiniciar();
            var ingreso = anfitrion.EsperarPagina<IngresoPage>();
            Assert.IsType<MainPage>(Raiz);
            // A restart without wiping keeps the phone and shows it masked. For example, with
            // 5512345678 Substring(8) is "78" and the entry shows "********78".
            Assert.Equal("********" + telefono.Substring(8), anfitrion.Ejecutar(() => anfitrion.Buscar<Entry>(ingreso, e => e.Keyboard == Keyboard.Telephone).Text));
            anfitrion.Ingresar(ingreso, null, "Secreta123");
            anfitrion.Pulsar(ingreso, "INGRESAR");
            anfitrion.EsperarInicio();
        }

        [Fact]
        public void HuellaSeActivaEnElMenuEIngresaSinEscribir()
        {
            // The fake reports biometrics as available and every authentication as successful; the
            // finally block puts back a default fake for later tests.
            CrossFingerprint.Current = new FingerprintSimulado { Disponible = true, Autenticar = true };
            try
            {
                string telefono = fixture.ClienteVigente();
                anfitrion.Tocar(fixture.IniciarSesion(telefono), "NO UTILIZAR EL ASISTENTE");
                anfitrion.EsperarInicio();
                var inicio = anfitrion.PaginaActual;
                // The biometrics row is waited for, because it is only checked once the start page
                // is shown.
                Assert.True(anfitrion.EsperarHasta(() => ((MenuViewModel)App.MasterDetail.Master.BindingContext).ListaOpcionesMenu.Any(o => o.Nombre == "Habilitar huella digital")));

                var (tocable, interruptor) = InterruptorHuella();
                anfitrion.TocarVista(tocable);
                // Both the switch and the stored setting must turn on.
                Assert.True(anfitrion.EsperarHasta(() => interruptor.IsToggled && Settings.FingerprintHabilitado));

                Menu("Cerrar sesión");
                // With biometrics enabled and the fake authenticating, signing out ends on a start
                // page again, with no password typed; that page becomes the new inicio.
                inicio = anfitrion.EsperarInicio(inicio);

                // The password is saved ciphered, and a wrong one typed later does not replace it.
                Assert.DoesNotContain("Secreta123", File.ReadAllText(Path.Combine(fixture.Carpeta, "propiedades.json")));
                // From here the fake no longer authenticates, so signing out stays on the sign-in
                // page. A wrong password there only raises an alert. The later restart must still
                // reach the start page through biometrics, which shows the saved password was not
                // overwritten.
                CrossFingerprint.Current = new FingerprintSimulado { Disponible = true };
                Menu("Cerrar sesión");
                var ingreso = anfitrion.EsperarPagina<IngresoPage>();
                int alertas = anfitrion.Alertas.Length;
                anfitrion.Ingresar(ingreso, null, "Equivocada1");
                anfitrion.Pulsar(ingreso, "INGRESAR");
                Assert.True(anfitrion.EsperarHasta(() => anfitrion.Alertas.Length > alertas));
                CrossFingerprint.Current = new FingerprintSimulado { Disponible = true, Autenticar = true };
                fixture.Reiniciar();
                anfitrion.EsperarInicio(inicio);

                (tocable, interruptor) = InterruptorHuella();
                // The switch is still on after the restart, and tapping it turns off both the
                // switch and the stored setting.
                Assert.True(anfitrion.Ejecutar(() => interruptor.IsToggled));
                anfitrion.TocarVista(tocable);
                Assert.True(anfitrion.EsperarHasta(() => !interruptor.IsToggled && !Settings.FingerprintHabilitado));
            }
            finally
            {
                // Resets the shared fake so other tests do not inherit biometrics.
                CrossFingerprint.Current = new FingerprintSimulado();
            }
        }

        [Fact]
        public void OlvideContraseniaEntraConLaProvisionalYFijaUnaNueva()
        {
            string telefono = fixture.ClienteVigente();
            anfitrion.Tocar(AbrirIngreso(), "OLVIDE MI CONTRASEÑA");
            var recuperar = anfitrion.EsperarPagina<IngresarTelefonoPage>();
            var alertas = anfitrion.Alertas.Length;

            // A number that no user has must raise the not-registered alert.
            anfitrion.Escribir(anfitrion.Buscar<Entry>(recuperar), "5500000000");
            anfitrion.Pulsar(recuperar, "RECUPERAR");
            Assert.True(anfitrion.EsperarHasta(() => Mensajes(alertas).Contains("El número de teléfono no está registrado.")));

            anfitrion.Escribir(anfitrion.Buscar<Entry>(recuperar), telefono);
            anfitrion.Pulsar(recuperar, "RECUPERAR");
            anfitrion.Pulsar(anfitrion.EsperarPagina<ConfirmarCorreoPage>(), "INGRESAR");

            var provisional = anfitrion.EsperarPagina<ContraseniaProvisionalPage>();
            anfitrion.Escribir(anfitrion.Buscar<Entry>(provisional, e => e.Keyboard == Keyboard.Telephone), telefono);
            // The provisional password is read from the fake server, which records the last one it
            // issued for that phone.
            anfitrion.Escribir(anfitrion.Buscar<Entry>(provisional, e => e.IsPassword), fixture.Estado.UltimaContraseniaProvisional(telefono));
            anfitrion.Pulsar(provisional, "SIGUIENTE");

            var nueva = anfitrion.EsperarPagina<NuevaContraseniaPage>();
            anfitrion.Escribir(nueva.FindByName<Entry>("NuevaContraseniaEntry"), "Nueva4567");
            anfitrion.Escribir(nueva.FindByName<Entry>("RepeatPassEntry"), "Nueva4567");
            anfitrion.Pulsar(nueva, "INGRESAR");

            // Either the start page or the assistant counts as signed in.
            Assert.True(anfitrion.EsperarHasta(() => anfitrion.PaginaActual is InicioPage || anfitrion.PaginaActual is AsistentePage));
            Assert.Equal("Nueva4567", fixture.Estado.UsuarioPorTelefono(telefono).Contrasenia);
        }

        [Fact]
        public void SesionVencidaRegresaAlInicioConElAvisoDeCuentaDesactivada()
        {
            string telefono = fixture.ClienteVigente();
            fixture.IniciarSesion(telefono);
            var alertas = anfitrion.Alertas.Length;
            lock (fixture.Estado)
            {
                var usuario = fixture.Estado.UsuarioPorTelefono(telefono);
                // Every session token of this user is set to expire one second ago, so the next
                // request made with it must be rejected.
                foreach (var sesion in fixture.Estado.Tokens.Values.Where(s => s.GuidUsuario == usuario.GuidUsuario))
                {
                    sesion.Expira = DateTime.UtcNow.AddSeconds(-1);
                }
            }

            // Choosing "Inicio" makes the app use the expired token.
            Menu("Inicio");

            Assert.True(anfitrion.EsperarHasta(() => Mensajes(alertas).Contains(AppResources.TokenExpirado)));
            // The expiry alert must be followed by a fall back to MainPage with the token cleared.
            Assert.True(anfitrion.EsperarHasta(() => Raiz is MainPage));
            Assert.Empty(anfitrion.Ejecutar(() => Settings.Token));
        }

        /// <summary>
        /// From the start page or the slider: "QUIERO REGISTRARME", then the plan list of step 1.
        /// </summary>
        RegistroSeleccionaPlanPage AbrirPlanes(Page inicio, bool desdeSlider)
        {
            // On the slider the option is reached with Tocar and on the main page with Pulsar,
            // matching how each page offers it.
            if (desdeSlider)
            {
                anfitrion.Tocar(inicio, "QUIERO REGISTRARME");
            }
            else
            {
                anfitrion.Pulsar(inicio, "QUIERO REGISTRARME");
            }
            var planes = anfitrion.EsperarPagina<RegistroSeleccionaPlanPage>();
            int activos = fixture.Estado.Planes.Count(p => p.Activo);
            // Waits until the page shows one PlanView for each active plan, because the list fills
            // in after the page appears.
            Assert.True(anfitrion.EsperarHasta(() => Interfaz.Descendientes(planes).OfType<PlanView>().Count() == activos));
            return planes;
        }

        void ValidarCodigo(RegistroSeleccionaPlanPage planes, string codigo)
        {
            // The numeric entry is the activation-code field.
            anfitrion.Escribir(anfitrion.Buscar<Entry>(planes, e => e.Keyboard == Keyboard.Numeric), codigo);
            anfitrion.Pulsar(planes, "VALIDAR");
        }

        /// <summary>
        /// Step 2: types the personal data, ticks the terms and continues.
        /// </summary>
        void LlenarDatosPersonales(string telefono)
        {
            var datos = anfitrion.EsperarPagina<RegistroDatosPersonalesPage>();
            anfitrion.Escribir(datos.FindByName<Entry>("PrimerNombreEntry"), "Ana");
            anfitrion.Escribir(datos.FindByName<Entry>("PrimerApellidoEntry"), "Prueba");
            anfitrion.Escribir(datos.FindByName<Entry>("CorreoEntry"), "ana" + telefono + "@correo.mx");
            anfitrion.Escribir(datos.FindByName<Entry>("TelefonoEntry"), telefono);
            // CONTINUAR stays disabled until the acceptance image, the only image with a gesture
            // recognizer, is tapped.
            Assert.False(anfitrion.Habilitado(datos, "CONTINUAR"));
            anfitrion.TocarVista(anfitrion.Buscar<Image>(datos, i => i.GestureRecognizers.Any()));
            anfitrion.Pulsar(datos, "CONTINUAR");
        }

        [Fact]
        public void RegistroConTarjetaMuestraTerminosYSoloAvanzaSiElCargoSePaga()
        {
            string telefono = Interfaz.NuevoTelefono();
            fixture.Reiniciar(borrar: true);
            var planes = AbrirPlanes(anfitrion.EsperarPagina<SliderPage>(), true);
            var alertas = anfitrion.Alertas.Length;

            // A code the server does not know raises an alert, and CONFIRMAR stays disabled until
            // a plan is picked.
            ValidarCodigo(planes, "123456789");
            Assert.True(anfitrion.EsperarHasta(() => Mensajes(alertas).Contains("El código de activación no es válido.")));
            Assert.False(anfitrion.Habilitado(planes, "CONFIRMAR"));
            anfitrion.Tocar(planes, "Plus");
            anfitrion.Pulsar(planes, "CONFIRMAR");

            var datos = anfitrion.EsperarPagina<RegistroDatosPersonalesPage>();
            // The personal-data page shows the current privacy notice. The terms text stays hidden
            // until the formatted "Aviso de Privacidad" label is tapped, and CERRAR hides it
            // again.
            Assert.True(anfitrion.EsperarHasta(() => Interfaz.Descendientes(datos).OfType<Label>().Any(l => l.Text == fixture.Estado.AvisoActual.DescripcionAviso)));
            var terminos = anfitrion.Buscar<Label>(datos, l => l.Text == fixture.Estado.TerminosActuales.DescripcionTerminos);
            Assert.False(anfitrion.Visible(terminos));
            anfitrion.TocarVista(anfitrion.Buscar<Label>(datos, l => l.FormattedText?.ToString().Contains("Aviso de Privacidad") == true));
            Assert.True(anfitrion.Visible(terminos));
            anfitrion.Pulsar(datos, "CERRAR");
            Assert.False(anfitrion.Visible(terminos));
            LlenarDatosPersonales(telefono);

            var tarjeta = anfitrion.EsperarPagina<RegistroDatosTarjetaPage>();
            Assert.NotNull(anfitrion.Buscar<Label>(tarjeta, l => l.Text == "Plus"));
            // Card fields are found by StyleId.
            foreach (var (campo, valor) in new[] { ("NombreEntry", "Ana Prueba"), ("NumeroTarjetaEntry", "4111111111111112"), ("MesEntry", "12"), ("AnioEntry", "30"), ("CvvEntry", "123") })
            {
                anfitrion.Escribir(anfitrion.Buscar<Entry>(tarjeta, e => e.StyleId == campo), valor);
            }
            anfitrion.Pulsar(tarjeta, "PAGAR");
            // The number differs from the next one only in its last digit, which fails the Luhn
            // check digit. The payment library's message is appended to ErrorOpenpay.
            Assert.True(anfitrion.EsperarHasta(() => Mensajes(alertas).Contains(AppResources.ErrorOpenpay + " The card number verification digit is invalid")));

            anfitrion.Escribir(anfitrion.Buscar<Entry>(tarjeta, e => e.StyleId == "NumeroTarjetaEntry"), "4111111111111111");
            anfitrion.Pulsar(tarjeta, "PAGAR");
            // The plan cost is formatted with two decimals in the invariant culture; a cost of 199
            // gives "$199.00 MXN" in the expected alert.
            var costo = fixture.Estado.Planes.Single(p => p.NombrePlan == "Plus").CostoConIva.ToString("0.00", System.Globalization.CultureInfo.InvariantCulture);
            Assert.True(anfitrion.EsperarHasta(() => Mensajes(alertas).Contains($"El cargo de ${costo} MXN no fue autorizado por el banco emisor.")));
            Assert.Same(tarjeta, anfitrion.PaginaActual);
            // A declined charge keeps the card page open and creates no server user.
            Assert.Null(fixture.Estado.UsuarioPorTelefono(telefono));

            // This static flag makes the fake payment service accept charges; the finally block
            // clears it so other tests see declines again.
            Openpay.CobrosPagados = true;
            try
            {
                anfitrion.Pulsar(tarjeta, "PAGAR");
                Assert.NotNull(anfitrion.EsperarPagina<RegistroUltimoPasoPage>());
            }
            finally
            {
                Openpay.CobrosPagados = false;
            }
            // A paid registration creates the user, but with confirmation still pending.
            Assert.True(fixture.Estado.UsuarioPorTelefono(telefono).ConfirmacionPendiente);
        }

        [Fact]
        public void RegistroConCodigoSeConfirmaTrasReiniciarYEntraSolo()
        {
            string existente = fixture.ClienteVigente();
            string telefono = Interfaz.NuevoTelefono();
            // The activation code is issued for the first active plan.
            string codigo = fixture.Estado.CrearCodigoActivacion(fixture.Estado.Planes.First(p => p.Activo).GuidTipoPlan);
            fixture.Reiniciar(borrar: true);

            var planes = AbrirPlanes(anfitrion.EsperarPagina<SliderPage>(), true);
            ValidarCodigo(planes, codigo);
            // Once a valid code is accepted, an ELIMINAR button appears on the plan page.
            Assert.True(anfitrion.EsperarHasta(() => Interfaz.Descendientes(planes).OfType<Button>().Any(b => b.Text == "ELIMINAR")));
            anfitrion.Pulsar(planes, "CONFIRMAR");
            // Automatic alert answering is turned off so the test can answer the existing-phone
            // question; the finally block turns it back on.
            anfitrion.ResponderAlertasSolo = false;
            try
            {
                LlenarDatosPersonales(existente);
                var pregunta = anfitrion.EsperarAlerta();
                Assert.Equal(AppResources.MensajeTelefonoExistente, pregunta.Message);
                // Answering yes to that question ends registration and opens sign-in with the
                // existing user's phone masked.
                anfitrion.Responder(pregunta, true);
            }
            finally
            {
                anfitrion.ResponderAlertasSolo = true;
            }
            var ingreso = anfitrion.EsperarPagina<IngresoPage>();
            Assert.IsType<MainPage>(Raiz);
            Assert.Equal("********" + existente.Substring(8), anfitrion.Ejecutar(() => anfitrion.Buscar<Entry>(ingreso, e => e.Keyboard == Keyboard.Telephone).Text));

            anfitrion.Atras();
            // The same code is validated again from MainPage, so the first attempt did not use it
            // up.
            planes = AbrirPlanes(anfitrion.EsperarPagina<MainPage>(), false);
            ValidarCodigo(planes, codigo);
            Assert.True(anfitrion.EsperarHasta(() => anfitrion.Habilitado(planes, "CONFIRMAR")));
            anfitrion.Pulsar(planes, "CONFIRMAR");
            LlenarDatosPersonales(telefono);
            Assert.NotNull(anfitrion.EsperarPagina<RegistroUltimoPasoPage>());

            fixture.Reiniciar();
            // Restarting during registration resumes at the confirmation-key page, with
            // RegistroUltimoPasoPage as the root.
            var clave = anfitrion.EsperarPagina<ClaveConfirmacionPage>();
            Assert.IsType<RegistroUltimoPasoPage>(Raiz);
            string primerCodigo = fixture.Estado.UltimoCodigoConfirmacion(telefono);
            var alertas = anfitrion.Alertas.Length;
            // A wrong code is built by adding one modulo 1000000 and padding to six digits. For
            // example, "999999" becomes "000000" and "012345" becomes "012346", so it never equals
            // the real code.
            anfitrion.Escribir(clave.FindByName<Entry>("ClaveConfirmacionEntry"), ((int.Parse(primerCodigo) + 1) % 1000000).ToString("D6"));
            anfitrion.Escribir(clave.FindByName<Entry>("ContraseniaEntry"), "Propia789");
            anfitrion.Escribir(clave.FindByName<Entry>("ConfirmarContraseniaEntry"), "Propia789");
            anfitrion.Pulsar(clave, "CONFIRMAR");
            Assert.True(anfitrion.EsperarHasta(() => Mensajes(alertas).Contains("El código de confirmación es incorrecto.")));

            anfitrion.Pulsar(clave, "ENVIAR");
            Assert.True(anfitrion.EsperarHasta(() => Mensajes(alertas).Contains("Te enviamos un nuevo código de confirmación por SMS.")));
            // Asking for another code sends a second confirmation SMS to the same phone.
            Assert.Equal(2, fixture.Estado.MensajesEnviados.Count(m => m.Destino == telefono && m.Tipo == "CodigoConfirmacion"));
            anfitrion.Escribir(clave.FindByName<Entry>("ClaveConfirmacionEntry"), fixture.Estado.UltimoCodigoConfirmacion(telefono));
            anfitrion.Pulsar(clave, "CONFIRMAR");
            anfitrion.Pulsar(anfitrion.EsperarPagina<ClaveConfirmacionCorrectaPage>(), "EMPEZAR A USAR DATALERT");

            Assert.NotNull(anfitrion.EsperarPagina<AsistentePage>());
            // The password chosen on the confirmation page is stored for the new user.
            Assert.Equal("Propia789", fixture.Estado.UsuarioPorTelefono(telefono).Contrasenia);
        }
    }
}
