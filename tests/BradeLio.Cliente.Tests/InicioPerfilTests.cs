/*
 * Drives the client app through the host as a user would, covering the home page, the side menu
 * and each Mi perfil screen for a freshly registered client with a paid plan. Each test checks
 * what the screens show and what the fixture's Estado store ends up holding. Every test gets its
 * own phone number from fixture.ClienteVigente and then signs in through Inicio, which restarts
 * the app with its saved settings erased. The private helpers chain: Inicio yields the loaded home
 * page, Perfil presses MI PERFIL from it, and Abrir taps one profile row once that page is on top
 * and idle. Saved values are checked twice: in Estado, and by reopening the page after a fresh
 * sign-in. All tests share the "App" collection, so xUnit runs them one at a time against the
 * single host.
 */
using System;
using System.Linq;
using BradeLio.Cliente.Models.Enumerators;
using BradeLio.Cliente.Models.Objetos;
using BradeLio.Cliente.Resources;
using BradeLio.Cliente.Views;
using BradeLio.Host;
using BradeLio.Servidor;
using Xamarin.Forms;
using Xunit;

namespace BradeLio.Cliente.Tests
{
    /// <summary>
    /// Home and menu and the Mi perfil jobs of a client whose plan is in force.
    /// </summary>
    [Collection("App")]
    public class InicioPerfilTests
    {
        /// <summary>
        /// Kept for its Estado store and the sign-in and registration extensions in Interfaz; the
        /// host is cached separately because nearly every step uses it.
        /// </summary>
        readonly AnfitrionFixture fixture;
        readonly Anfitrion anfitrion;

        /// <summary>
        /// xUnit injects the fixture shared by the whole "App" collection, so host and store
        /// persist across tests; that is why each test registers a new client instead of relying on
        /// a clean store.
        /// </summary>
        public InicioPerfilTests(AnfitrionFixture fixture)
        {
            this.fixture = fixture;
            anfitrion = fixture.Anfitrion;
        }

        /// <summary>
        /// Signs in afresh and, on the number's first sign-in, leaves the assistant as a user does ("NO UTILIZAR EL ASISTENTE").
        /// </summary>
        InicioPage Inicio(string telefono, string contrasenia = "Secreta123")
        {
            // IniciarSesion answers either the assistant or the home page; the assistant is only
            // dismissed when the pattern matches.
            if (fixture.IniciarSesion(telefono, contrasenia) is AsistentePage asistente)
            {
                anfitrion.Tocar(asistente, "NO UTILIZAR EL ASISTENTE");
            }
            // EsperarInicio also waits for the home view model to stop being busy, so callers can
            // read or tap its labels straight away.
            return anfitrion.EsperarInicio();
        }

        /// <summary>
        /// Home → MI PERFIL, once its rows have loaded.
        /// </summary>
        ProtecionWEPIDPage Perfil(string telefono)
        {
            // Inicio restarts the app each time, so a second Perfil call in a test reloads
            // everything; a reopened page cannot show a value that was kept only in memory.
            anfitrion.Pulsar(Inicio(telefono), "MI PERFIL");
            var perfil = anfitrion.EsperarPagina<ProtecionWEPIDPage>();
            // The "Nombre completo" label is the sign that the rows exist; tapping earlier could
            // find no row to tap.
            Assert.True(anfitrion.EsperarHasta(() => anfitrion.Buscar<Label>(perfil, l => l.Text == "Nombre completo") != null));
            return perfil;
        }

        /// <summary>
        /// Taps the profile row and waits for its page.
        /// </summary>
        T Abrir<T>(ProtecionWEPIDPage perfil, string fila) where T : Page
        {
            // After Atras the profile may still be covered or reloading; this waits until it is
            // the current page and its view model is idle, so the tap is not lost.
            Assert.True(anfitrion.EsperarHasta(() => anfitrion.PaginaActual == perfil && !((Helpers.Base.BaseViewModel)perfil.BindingContext).IsBusy));
            anfitrion.Tocar(perfil, fila);
            var pagina = anfitrion.EsperarPagina<T>();
            Assert.NotNull(pagina);
            return pagina;
        }

        /// <summary>
        /// With no condition this is the first Entry in tree order, parents before children, as
        /// Descendientes walks them.
        /// </summary>
        Entry Entrada(Page pagina, Func<Entry, bool> condicion = null) => anfitrion.Buscar<Entry>(pagina, condicion);

        /// <summary>
        /// Checks only the label's own IsVisible, not that of the views holding it; a label that is
        /// not found gives false through the ?. and == true.
        /// </summary>
        bool Visible(Page pagina, string texto) => anfitrion.Ejecutar(() => anfitrion.Buscar<Label>(pagina, l => l.Text == texto)?.IsVisible == true);


        /// <summary>
        /// Before signing in, the test switches the client to a plan with the credit-report module
        /// and seeds two notifications and one report, so the home page has every counter to show.
        /// </summary>
        [Fact]
        public void InicioMuestraSaludoPlanContadoresYReporteYCadaToqueAbreSuPagina()
        {
            string telefono = fixture.ClienteVigente();
            var usuario = fixture.Estado.UsuarioPorTelefono(telefono);
            // First throws if no active plan lists the GuidReporteCredito module, which fails the
            // test at setup.
            var plus = fixture.Estado.Planes.First(p => p.Activo && p.Modulos.Contains(nameof(ModulosSistemasPlanes.GuidReporteCredito)));
            // The plan is changed in the store after registration but before sign-in, so the home
            // page loads with the new plan.
            usuario.Servicio.GuidTipoPlan = plus.GuidTipoPlan;
            usuario.Notificar("Uno");
            usuario.Notificar("Dos");
            // The score 701 is what the later wait looks for, because it marks that the report
            // data has reached the page.
            usuario.Reportes.Add(new ReporteCredito { Reporte = new ReporteCreditoDTO { GuidConsultaReporteCredito = Guid.NewGuid(), Score = 701, FechaReporte = DateTime.Now } });
            var inicio = Inicio(telefono);

            // Example: at hour 11 the greeting is "Buen día", at 12 through 18 "Buenas tardes",
            // and from 19 on "Buenas noches".
            int hora = DateTime.Now.Hour;
            string saludo = hora < 12 ? "Buen día" : hora < 19 ? "Buenas tardes" : "Buenas noches";
            // Only the score label is awaited; once it appears the greeting, plan name and
            // counters are read without waiting.
            Assert.True(anfitrion.EsperarHasta(() => anfitrion.Buscar<Label>(inicio, l => l.Text == "701") != null));
            Assert.NotNull(anfitrion.Buscar<Label>(inicio, l => l.Text == saludo));
            Assert.NotNull(anfitrion.Buscar<Label>(inicio, l => l.Text == plus.NombrePlan));
            // Nothing monitored is set up yet: only the included services are active.
            string servicios = $"Plan Servicios {plus.ServiciosIncluidos.Count}/{plus.ServiciosIncluidos.Count + plus.ServiciosMonitoreados.Count}";
            // For instance, a plan with 3 included and 2 monitored services should show "Plan
            // Servicios 3/5".
            Assert.NotNull(anfitrion.Buscar<Label>(inicio, l => l.Text == servicios));
            // The counter is the first Label in the StackLayout that holds the "Notificaciones"
            // caption, compared with the store's own new-notification total.
            Assert.Equal(usuario.TotalNotificacionesNuevas.ToString(), anfitrion.Ejecutar(() => ((StackLayout)anfitrion.Buscar<Label>(inicio, l => l.Text == "Notificaciones").Parent).Children.OfType<Label>().First().Text));

            // Each tap must open the expected page, and Atras must return to the very same home
            // instance, so every later tap starts from an unchanged home.
            void Toca<T>(Action toque) where T : Page
            {
                toque();
                Assert.NotNull(anfitrion.EsperarPagina<T>());
                anfitrion.Atras();
                Assert.Same(inicio, anfitrion.EsperarPagina<InicioPage>());
            }
            // Alertas and Notificaciones both lead to the same page type.
            Toca<ConsultaNotificacionesGeneralesPage>(() => anfitrion.Tocar(inicio, "Alertas"));
            Toca<ConsultaNotificacionesGeneralesPage>(() => anfitrion.Tocar(inicio, "Notificaciones"));
            Toca<SiniestrosPage>(() => anfitrion.Tocar(inicio, "Siniestros"));
            Toca<MiCarteraPage>(() => anfitrion.Tocar(inicio, "Mi cartera"));
            Toca<ReporteCreditoPage>(() => anfitrion.Tocar(inicio, "Reporte de crédito"));
            // The services label built above is also the tap target for the plan detail.
            Toca<DetallePlanPage>(() => anfitrion.Tocar(inicio, servicios));
            // These three are buttons, so Pulsar is used, which also asserts that each is enabled.
            Toca<ProtecionWEPIDPage>(() => anfitrion.Pulsar(inicio, "MI PERFIL"));
            Toca<PreguntasFrecuentesPage>(() => anfitrion.Pulsar(inicio, "PREGUNTAS"));
            Toca<ChatPage>(() => anfitrion.Pulsar(inicio, "CHAT"));
            // LLAMAR opens no page; the host records the URIs the app opens, and the last one must
            // be the phone link.
            anfitrion.Pulsar(inicio, "LLAMAR");
            Assert.Equal("tel:018005550100", anfitrion.UrisAbiertas.Last().OriginalString);
        }

        /// <summary>
        /// The menu is the first ListView inside the master page of App.MasterDetail.
        /// </summary>
        ListView Menu() => anfitrion.Buscar<ListView>(anfitrion.Ejecutar(() => App.MasterDetail.Master));

        /// <summary>
        /// Names in ItemsSource order, so the comparisons below also check the order of the
        /// options.
        /// </summary>
        string[] OpcionesMenu() => anfitrion.Ejecutar(() => Menu().ItemsSource.Cast<OpcionMenuDTO>().Select(o => o.Nombre).ToArray());

        [Fact]
        public void MenuOfreceLoQueElServicioYLosModulosPermitenYCadaOpcionCambiaLaRaiz()
        {
            string telefono = fixture.ClienteVigente();
            Inicio(telefono);
            var vigente = new[] { "Inicio", "Alertas y notificaciones", "Mi cartera", "Siniestros", "Mi perfil", "Ayuda", "Cerrar sesión" };
            // The failure message lists the options actually shown.
            Assert.True(anfitrion.EsperarHasta(() => OpcionesMenu().SequenceEqual(vigente)), string.Join(",", OpcionesMenu()));
            // Index-aligned with vigente: for example, index 5 "Ayuda" must give AyudaPage as the
            // root, and index 6 "Cerrar sesión" must give MainPage.
            var raices = new[] { typeof(InicioPage), typeof(ConsultaNotificacionesGeneralesPage), typeof(MiCarteraPage), typeof(SiniestrosPage), typeof(ProtecionWEPIDPage), typeof(AyudaPage), typeof(MainPage) };
            // Inicio (0) is visited after the other sections, and sign-out (6) comes last because
            // it leaves the signed-in app.
            foreach (int i in new[] { 1, 2, 3, 4, 5, 0, 6 })
            {
                anfitrion.Ejecutar(() =>
                {
                    // The drawer is opened first so that its closing can be checked after the tap.
                    App.MasterDetail.IsPresented = true;
                    Menu().NotifyRowTapped(i, null);
                });
                // Each option must replace the detail stack with one root of the expected type and
                // close the drawer; for sign-out only the root type is checked, not the stack
                // size.
                Assert.True(anfitrion.EsperarHasta(() => (i == 6 || App.MasterDetail.Detail.Navigation.NavigationStack.Count == 1)
                                                         && App.MasterDetail.Detail.Navigation.NavigationStack[0].GetType() == raices[i]
                                                         && !App.MasterDetail.IsPresented), raices[i].Name);
            }

            // Cancelling the service in the store and signing in again shrinks the menu to Inicio
            // and Cerrar sesión and puts REACTIVAR SERVICIO on the home page.
            fixture.Estado.UsuarioPorTelefono(telefono).Servicio.ServicioEstado = ServicioEstados.Cancelado;
            var inicio = Inicio(telefono);
            Assert.True(anfitrion.EsperarHasta(() => OpcionesMenu().SequenceEqual(new[] { "Inicio", "Cerrar sesión" })), string.Join(",", OpcionesMenu()));
            anfitrion.Pulsar(inicio, "REACTIVAR SERVICIO");
            Assert.NotNull(anfitrion.EsperarPagina<SeleccionarPlanReactivarPage>());
        }

        [Fact]
        public void MiPerfilMuestraSusFilasYCadaUnaAbreSuPagina()
        {
            var perfil = Perfil(fixture.ClienteVigente());
            // Opens one row, goes back, and requires the same profile instance, so each row is
            // tried from the same page.
            void Fila<T>(string fila) where T : Page
            {
                Abrir<T>(perfil, fila);
                anfitrion.Atras();
                Assert.Same(perfil, anfitrion.EsperarPagina<ProtecionWEPIDPage>());
            }
            Fila<InformacionPersonalPage>("Nombre completo");
            Fila<ConsultarFechaNacimientoPage>("Fecha de nacimiento");
            Fila<DomicilioPage>("Domicilio");
            Fila<TelefonosPage>("Teléfonos");
            Fila<CuentasCorreoPage>("Cuentas de correo");
            Fila<IdentificacionesPage>("Identificaciones");
            Fila<ConsultaRFCPage>("RFC");
            Fila<TarjetasPage>("Tarjetas de crédito o débito");
            Fila<DatosAccesoPage>("Datos de acceso");
            Fila<EditarClaveOperacionPage>("Clave de operación");
            Fila<PagosPage>("Pagos");
            Fila<PlanesServicioPage>("Planes de servicio");
            Fila<PoliticasDePrivacidadPage>("Política y Aviso de Privacidad");
            Fila<TerminosYCondicionesPage>("Términos y condiciones");
        }

        [Fact]
        public void NombreCompletoSeGuardaYSeLeeAlVolver()
        {
            string telefono = fixture.ClienteVigente();
            var perfil = Perfil(telefono);
            var pagina = Abrir<InformacionPersonalPage>(perfil, "Nombre completo");
            // The first Entry is the first name, prefilled with "Ana" from ClienteVigente's
            // registration.
            var primerNombre = Entrada(pagina);
            Assert.Equal("Ana", anfitrion.Ejecutar(() => primerNombre.Text));
            // An empty first name must keep GUARDAR disabled.
            anfitrion.Escribir(primerNombre, string.Empty);
            Assert.False(anfitrion.Habilitado(pagina, "GUARDAR"));
            anfitrion.Escribir(primerNombre, "Beatriz");
            // The second name goes into the first Entry that is not the first-name field.
            anfitrion.Escribir(anfitrion.Buscar<Entry>(pagina, e => e != primerNombre), "Luisa");
            // The alert count is taken before pressing, so EsperarMensaje only matches alerts
            // shown after the save.
            int alertas = anfitrion.Alertas.Length;
            anfitrion.Pulsar(pagina, "GUARDAR");
            anfitrion.EsperarMensaje(alertas, AppResources.ModificarInformacionPersonal);
            Assert.Same(perfil, anfitrion.EsperarPagina<ProtecionWEPIDPage>());
            // The store is checked directly, and then the page is reopened after a restart to see
            // the first name read back.
            Assert.Equal("Luisa", fixture.Estado.UsuarioPorTelefono(telefono).Cliente.SegundoNombre);

            pagina = Abrir<InformacionPersonalPage>(Perfil(telefono), "Nombre completo");
            Assert.Equal("Beatriz", anfitrion.Ejecutar(() => Entrada(pagina).Text));
        }

        [Fact]
        public void FechaDeNacimientoMenorDe16AniosSeRechazaYLaValidaSeGuarda()
        {
            string telefono = fixture.ClienteVigente();
            var pagina = Abrir<ConsultarFechaNacimientoPage>(Perfil(telefono), "Fecha de nacimiento");
            var fecha = anfitrion.Buscar<DatePicker>(pagina);
            // A date only ten years back is pulled to exactly today minus 16 years, the latest
            // date the page keeps.
            anfitrion.Ejecutar(() => fecha.Date = DateTime.Today.AddYears(-10));
            Assert.Equal(DateTime.Today.AddYears(-16), anfitrion.Ejecutar(() => fecha.Date));
            anfitrion.Ejecutar(() => fecha.Date = new DateTime(1990, 5, 4));
            int alertas = anfitrion.Alertas.Length;
            anfitrion.Pulsar(pagina, "GUARDAR");
            anfitrion.EsperarMensaje(alertas, AppResources.ModificarInformacionPersonal);
            Assert.NotNull(anfitrion.EsperarPagina<ProtecionWEPIDPage>());

            pagina = Abrir<ConsultarFechaNacimientoPage>(Perfil(telefono), "Fecha de nacimiento");
            Assert.Equal(new DateTime(1990, 5, 4), anfitrion.Ejecutar(() => anfitrion.Buscar<DatePicker>(pagina).Date));
        }

        [Fact]
        public void DomicilioSeLlenaDelCodigoPostalYSeGuarda()
        {
            string telefono = fixture.ClienteVigente();
            var pagina = Abrir<DomicilioPage>(Perfil(telefono), "Domicilio");
            // The first Picker holds the states catalog; it must be loaded before a postal code
            // can select a state in it.
            var estados = anfitrion.Buscar<Picker>(pagina);
            Assert.True(anfitrion.EsperarHasta(() => estados.ItemsSource?.Count > 0));
            // Looks each field up by x:Name on every call, so a reopened page is searched afresh.
            Entry Campo(string nombre) => anfitrion.Ejecutar(() => pagina.FindByName<Entry>(nombre));

            int alertas = anfitrion.Alertas.Length;
            // A code that is not found must raise the not-found alert.
            anfitrion.Escribir(Campo("CodigoPostalEntry"), "99999");
            anfitrion.EsperarMensaje(alertas, "No encontramos el código postal.");
            anfitrion.Escribir(Campo("CalleEntry"), "Orizaba 10");
            // A known code must fill colony, state, city and municipality; the street is typed
            // first to check that the lookup leaves it alone.
            anfitrion.Escribir(Campo("CodigoPostalEntry"), "06700");
            Assert.True(anfitrion.EsperarHasta(() => Campo("ColoniaEntry").Text == "Roma Norte"));
            Assert.Equal("Ciudad de México", anfitrion.Ejecutar(() => ((CatalogoEstadoRepublicaDTO)estados.SelectedItem).Estado));
            Assert.Equal("Ciudad de México", anfitrion.Ejecutar(() => Campo("CiudadEntry").Text));
            Assert.Equal("Cuauhtémoc", anfitrion.Ejecutar(() => Campo("MunicipioEntry").Text));
            alertas = anfitrion.Alertas.Length;
            anfitrion.Pulsar(pagina, "GUARDAR");
            anfitrion.EsperarMensaje(alertas, AppResources.ModificarInformacionPersonal);
            Assert.NotNull(anfitrion.EsperarPagina<ProtecionWEPIDPage>());
            Assert.Equal("06700", fixture.Estado.UsuarioPorTelefono(telefono).Cliente.CodigoPostal);

            pagina = Abrir<DomicilioPage>(Perfil(telefono), "Domicilio");
            // After reopening, the state selection arrives asynchronously, so it is awaited before
            // the other fields are read directly.
            Assert.True(anfitrion.EsperarHasta(() => ((CatalogoEstadoRepublicaDTO)anfitrion.Buscar<Picker>(pagina).SelectedItem)?.Estado == "Ciudad de México"));
            Assert.Equal("Orizaba 10", anfitrion.Ejecutar(() => Campo("CalleEntry").Text));
            Assert.Equal("Roma Norte", anfitrion.Ejecutar(() => Campo("ColoniaEntry").Text));
        }

        [Fact]
        public void SegundoTelefonoDeDiezDigitosSeGuarda()
        {
            string telefono = fixture.ClienteVigente();
            var telefonos = Abrir<TelefonosPage>(Perfil(telefono), "Teléfonos");
            // The registered phone is shown as the first number.
            Assert.NotNull(anfitrion.Buscar<Label>(telefonos, l => l.Text == telefono));
            anfitrion.Tocar(telefonos, "Teléfono celular relacionado 2");
            var pagina = anfitrion.EsperarPagina<ModificarTelefonoPage>();
            // Five digits keep GUARDAR disabled; ten enable it.
            anfitrion.Escribir(Entrada(pagina), "55123");
            Assert.False(anfitrion.Habilitado(pagina, "GUARDAR"));
            anfitrion.Escribir(Entrada(pagina), "5512345678");
            anfitrion.Pulsar(pagina, "GUARDAR");
            Assert.NotNull(anfitrion.EsperarPagina<ProtecionWEPIDPage>());
            // Saving returns to the profile and leaves no TelefonosPage on the detail stack.
            Assert.DoesNotContain(anfitrion.Ejecutar(() => App.MasterDetail.Detail.Navigation.NavigationStack.ToArray()), p => p is TelefonosPage);

            telefonos = Abrir<TelefonosPage>(Perfil(telefono), "Teléfonos");
            Assert.NotNull(anfitrion.Buscar<Label>(telefonos, l => l.Text == "5512345678"));
        }

        [Fact]
        public void CuentasDeCorreoSeAgreganEditanYEliminanHastaTresAdicionales()
        {
            string telefono = fixture.ClienteVigente();
            var cuentas = Abrir<CuentasCorreoPage>(Perfil(telefono), "Cuentas de correo");
            var lista = anfitrion.Buscar<ListView>(cuentas);
            CorreoElectronicoDTO[] Correos() => anfitrion.Ejecutar(() => lista.ItemsSource.Cast<CorreoElectronicoDTO>().ToArray());
            // Each time the list is read, the current ItemsSource is taken again, since the list
            // is reloaded after every change.
            Assert.True(anfitrion.EsperarHasta(() => Correos().Length == 2));

            AgregarCuentasCorreoPage agregar;
            // Adds three extra accounts; the first round also checks that an invalid address
            // disables AGREGAR and shows the error label.
            for (int i = 1; i <= 3; i++)
            {
                anfitrion.Pulsar(cuentas, "AGREGAR CUENTA DE CORREO");
                agregar = anfitrion.EsperarPagina<AgregarCuentasCorreoPage>();
                if (i == 1)
                {
                    anfitrion.Escribir(Entrada(agregar, e => e.Keyboard == Keyboard.Email), "malo@");
                    anfitrion.Escribir(Entrada(agregar, e => e.Keyboard != Keyboard.Email), "Trabajo");
                    Assert.False(anfitrion.Habilitado(agregar, "AGREGAR"));
                    Assert.True(Visible(agregar, AppResources.CorreoElectronicoInvalido));
                }
                anfitrion.Escribir(Entrada(agregar, e => e.Keyboard == Keyboard.Email), $"extra{i}@correo.mx");
                anfitrion.Escribir(Entrada(agregar, e => e.Keyboard != Keyboard.Email), "Cuenta " + i);
                anfitrion.Pulsar(agregar, "AGREGAR");
                Assert.Same(cuentas, anfitrion.EsperarPagina<CuentasCorreoPage>());
                // The count grows by one per round: 3, 4, then 5.
                Assert.True(anfitrion.EsperarHasta(() => Correos().Length == 2 + i));
            }
            int alertas = anfitrion.Alertas.Length;
            // A fourth extra account is refused with the maximum alert, and the list page stays on
            // top.
            anfitrion.Pulsar(cuentas, "AGREGAR CUENTA DE CORREO");
            anfitrion.EsperarMensaje(alertas, AppResources.MaximoNumeroCorreosAdicionales);
            Assert.Same(cuentas, anfitrion.PaginaActual);

            // Tapping row 2 opens the same add page type to edit that account; only its address is
            // replaced.
            anfitrion.Ejecutar(() => lista.NotifyRowTapped(2, null));
            agregar = anfitrion.EsperarPagina<AgregarCuentasCorreoPage>();
            anfitrion.Escribir(Entrada(agregar, e => e.Keyboard == Keyboard.Email), "nuevo1@correo.mx");
            anfitrion.Pulsar(agregar, "AGREGAR");
            Assert.True(anfitrion.EsperarHasta(() => Correos().Any(c => c.DireccionCorreo == "nuevo1@correo.mx")));

            // With ResponderAlertasSolo off, the host leaves the confirmation and the notice for
            // the test to answer; the finally block turns it back on so later tests do not hang on
            // an alert.
            anfitrion.ResponderAlertasSolo = false;
            try
            {
                anfitrion.Ejecutar(() =>
                {
                    // Row 2 is the account just edited; its delete control is the first view in
                    // the row that has a gesture.
                    var fila = (ViewCell)((ITemplatedItemsView<Cell>)lista).TemplatedItems[2];
                    var basura = Interfaz.Descendientes(fila.View).OfType<View>().First(v => v.GestureRecognizers.Any());
                    ((TapGestureRecognizer)basura.GestureRecognizers[0]).SendTapped(basura);
                });
                // The first alert is the confirmation; the second must be the removal notice.
                anfitrion.Responder(anfitrion.EsperarAlerta(), true);
                var aviso = anfitrion.EsperarAlerta();
                Assert.Equal(AppResources.CuentaEliminada, aviso.Message);
                anfitrion.Responder(aviso, true);
            }
            finally
            {
                anfitrion.ResponderAlertasSolo = true;
            }
            // The removal takes the list from 5 accounts to 4, and the store must lose the edited
            // address while keeping the others.
            Assert.True(anfitrion.EsperarHasta(() => Correos().Length == 4));
            var guardadas = fixture.Estado.UsuarioPorTelefono(telefono).Correos.Select(c => c.DireccionCorreo).ToArray();
            Assert.DoesNotContain("nuevo1@correo.mx", guardadas);
            Assert.Contains("extra3@correo.mx", guardadas);

            anfitrion.Atras();
            // The profile is reached through Atras without a restart, and the list is searched
            // again on the new page.
            cuentas = Abrir<CuentasCorreoPage>(anfitrion.EsperarPagina<ProtecionWEPIDPage>(), "Cuentas de correo");
            lista = anfitrion.Buscar<ListView>(cuentas);
            Assert.True(anfitrion.EsperarHasta(() => Correos().Select(c => c.DireccionCorreo).Contains("extra2@correo.mx") && Correos().Length == 4));
        }

        [Fact]
        public void RfcConElPatronSeGuarda()
        {
            string telefono = fixture.ClienteVigente();
            var pagina = Abrir<ConsultaRFCPage>(Perfil(telefono), "RFC");
            // A value too short for the pattern disables GUARDAR and shows the invalid-data label.
            anfitrion.Escribir(Entrada(pagina), "ABC12");
            Assert.False(anfitrion.Habilitado(pagina, "GUARDAR"));
            Assert.True(Visible(pagina, AppResources.EtiquetaDatoInvalido));
            anfitrion.Escribir(Entrada(pagina), "GOMA800101AB1");
            int alertas = anfitrion.Alertas.Length;
            anfitrion.Pulsar(pagina, "GUARDAR");
            anfitrion.EsperarMensaje(alertas, AppResources.ModificarInformacionPersonal);
            Assert.NotNull(anfitrion.EsperarPagina<ProtecionWEPIDPage>());

            pagina = Abrir<ConsultaRFCPage>(Perfil(telefono), "RFC");
            Assert.Equal("GOMA800101AB1", anfitrion.Ejecutar(() => Entrada(pagina).Text));
        }

        [Fact]
        public void ContraseniaSeCambiaSoloConLaActualCorrecta()
        {
            string telefono = fixture.ClienteVigente();
            var datos = Abrir<DatosAccesoPage>(Perfil(telefono), "Datos de acceso");
            // The access page shows the phone in a plain entry and the current password in a
            // password entry.
            Assert.Equal(telefono, anfitrion.Ejecutar(() => Entrada(datos, e => !e.IsPassword && e.Text == telefono)?.Text));
            Assert.Equal("Secreta123", anfitrion.Ejecutar(() => Entrada(datos, e => e.IsPassword).Text));
            anfitrion.Pulsar(datos, "Modificar Contraseña");
            var pagina = anfitrion.EsperarPagina<ModificarContraseniaPage>();
            Entry Campo(string nombre) => anfitrion.Ejecutar(() => pagina.FindByName<Entry>(nombre));
            anfitrion.Escribir(Campo("ContraseniaActualEntry"), "Otra12345");
            anfitrion.Escribir(Campo("NuevaContraseniaEntry"), "Nueva4567");
            anfitrion.Escribir(Campo("ConfirmarContraseniaEntry"), "Nueva4567");
            // A wrong current password shows the error and keeps MODIFICAR disabled even though
            // the new passwords match.
            Assert.True(Visible(pagina, "La contraseña actual no es correcta."));
            Assert.False(anfitrion.Habilitado(pagina, "MODIFICAR"));
            anfitrion.Escribir(Campo("ContraseniaActualEntry"), "Secreta123");
            int alertas = anfitrion.Alertas.Length;
            anfitrion.Pulsar(pagina, "MODIFICAR");
            anfitrion.EsperarMensaje(alertas, AppResources.ModificarContrasenia);
            Assert.Same(datos, anfitrion.EsperarPagina<DatosAccesoPage>());

            // Inicio signs in with the new password and EsperarInicio requires the home page, so
            // the change is checked end to end.
            Assert.NotNull(Inicio(telefono, "Nueva4567"));
        }

        [Fact]
        public void ClaveDeOperacionSeCreaConAutorizacionSeVeAlDesbloquearYSeCambiaConLaActual()
        {
            string telefono = fixture.ClienteVigente();
            var perfil = Perfil(telefono);
            // With no key yet, the row opens the editor to create one.
            var crear = Abrir<EditarClaveOperacionPage>(perfil, "Clave de operación");
            Entry Campo(Page pagina, string nombre) => anfitrion.Ejecutar(() => pagina.FindByName<Entry>(nombre));
            anfitrion.Escribir(Campo(crear, "ClaveOperacionEntry"), "1234");
            anfitrion.Escribir(Campo(crear, "ClaveConfirmacionEntry"), "1234");
            // Matching keys are not enough; GUARDAR only enables after the image with a tap
            // gesture, the authorization box, is tapped.
            Assert.False(anfitrion.Habilitado(crear, "GUARDAR"));
            anfitrion.Ejecutar(() =>
            {
                var casilla = anfitrion.Buscar<Image>(crear, i => i.GestureRecognizers.Any());
                ((TapGestureRecognizer)casilla.GestureRecognizers[0]).SendTapped(casilla);
            });
            anfitrion.Pulsar(crear, "GUARDAR");
            Assert.Same(perfil, anfitrion.EsperarPagina<ProtecionWEPIDPage>());
            Assert.Equal("1234", fixture.Estado.UsuarioPorTelefono(telefono).Cliente.ClaveOperacion);

            // Once a key exists, the same row opens the view page instead of the editor.
            perfil = Perfil(telefono);
            var clave = Abrir<ClaveOperacionPage>(perfil, "Clave de operación");
            var mostrada = Campo(clave, "ClaveOperacionEntry");
            // The stored key 1234 is shown masked as "***4", only its last digit visible.
            Assert.Equal("***4", anfitrion.Ejecutar(() => mostrada.Text));
            anfitrion.Ejecutar(() =>
            {
                // Tapping the lock asks for the password; a wrong one keeps the mask and the right
                // one reveals the key.
                var candado = anfitrion.Buscar<Image>(clave, i => i.GestureRecognizers.Any());
                ((TapGestureRecognizer)candado.GestureRecognizers[0]).SendTapped(candado);
            });
            anfitrion.Escribir(Campo(clave, "ContraseniaActualEntry"), "Otra12345");
            Assert.Equal("***4", anfitrion.Ejecutar(() => mostrada.Text));
            anfitrion.Escribir(Campo(clave, "ContraseniaActualEntry"), "Secreta123");
            Assert.Equal("1234", anfitrion.Ejecutar(() => mostrada.Text));

            anfitrion.Pulsar(clave, "MODIFICAR CLAVE");
            var editar = anfitrion.EsperarPagina<EditarClaveOperacionPage>();
            // A wrong current key keeps GUARDAR disabled; the key only changes once the current
            // 1234 is given.
            anfitrion.Escribir(Campo(editar, "ClaveActualEntry"), "9999");
            anfitrion.Escribir(Campo(editar, "ClaveOperacionEntry"), "5678");
            anfitrion.Escribir(Campo(editar, "ClaveConfirmacionEntry"), "5678");
            Assert.False(anfitrion.Habilitado(editar, "GUARDAR"));
            anfitrion.Escribir(Campo(editar, "ClaveActualEntry"), "1234");
            anfitrion.Pulsar(editar, "GUARDAR");
            Assert.Same(perfil, anfitrion.EsperarPagina<ProtecionWEPIDPage>());
            Assert.Equal("5678", fixture.Estado.UsuarioPorTelefono(telefono).Cliente.ClaveOperacion);
        }
    }
}
