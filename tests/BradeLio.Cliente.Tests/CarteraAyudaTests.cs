/*
 * Runs wallet and help flows end to end. For each test the fixture supplies a client whose plan is
 * in force and signs that client in. Entrar skips the onboarding assistant and waits for the home
 * page. Helpers reach pages through the side menu (Menu), the profile page (Perfil) and list rows
 * (TocarFila). Registrar creates identifications and cards directly through the app's services, so
 * a test can start from existing items. Each test then checks the app's pages and view models and
 * the server-side record read through Usuario. Before an action that shows a message, the alert
 * count is saved so EsperarMensaje only looks at alerts raised after it.
 */
using System;
using System.Collections;
using System.Linq;
using System.Threading;
using BradeLio.Cliente.Controls;
using BradeLio.Cliente.Helpers;
using BradeLio.Cliente.Models.Enumerators;
using BradeLio.Cliente.Models.Objetos;
using BradeLio.Cliente.Resources;
using BradeLio.Cliente.Services.Identificaciones;
using BradeLio.Cliente.Services.Tarjetas;
using BradeLio.Cliente.ViewModels;
using BradeLio.Cliente.Views;
using BradeLio.Host;
using BradeLio.Servidor;
using Newtonsoft.Json.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using Xunit;

namespace BradeLio.Cliente.Tests
{
    /// <summary>
    /// Wallet jobs (identifications, cards, Mi cartera, reports) and help jobs (help hub, FAQ,
    /// chat, onboarding assistant), for a client whose plan is in force.
    /// </summary>
    [Collection("App")]
    public class CarteraAyudaTests
    {
        /// <summary>
        /// Gives access to the server's Estado and to the client and sign-in helpers.
        /// </summary>
        readonly AnfitrionFixture fixture;
        readonly Anfitrion anfitrion;
        /// <summary>
        /// Phone number of the client signed in by the current test. Usuario looks up the server
        /// record by it, so it must be set before Usuario is read.
        /// </summary>
        string telefono;

        public CarteraAyudaTests(AnfitrionFixture fixture)
        {
            this.fixture = fixture;
            anfitrion = fixture.Anfitrion;
        }

        /// <summary>
        /// Read again from the server state on every use, so each check sees the effect of the
        /// latest request.
        /// </summary>
        Usuario Usuario => fixture.Estado.UsuarioPorTelefono(telefono);

        /// <summary>
        /// A client in force signs in and skips the assistant; lands on the home page.
        /// </summary>
        void Entrar()
        {
            // Gets a client whose plan is in force; IniciarSesion returns the assistant page shown
            // after signing in.
            telefono = fixture.ClienteVigente();
            var asistente = fixture.IniciarSesion(telefono);
            anfitrion.Tocar(asistente, "NO UTILIZAR EL ASISTENTE");
            anfitrion.EsperarInicio();
        }

        /// <summary>
        /// Taps the side-menu item with that name.
        /// </summary>
        T Menu<T>(string opcion) where T : Page
        {
            anfitrion.Ejecutar(() =>
            {
                // The first list inside the master page is the side menu.
                var lista = Interfaz.Descendientes(App.MasterDetail.Master).OfType<ListView>().First();
                // Matches the item by its Nombre; -1 means the option is absent, which the next
                // line turns into a failure naming it.
                var indice = ((IEnumerable)lista.ItemsSource).Cast<OpcionMenuDTO>().ToList().FindIndex(o => o.Nombre == opcion);
                Assert.True(indice >= 0, opcion + " is not in the menu");
                // Raises the row tap as the list itself would, so the menu's own navigation runs.
                lista.NotifyRowTapped(indice, null);
            });
            return Esperar<T>();
        }

        T Esperar<T>() where T : Page
        {
            var pagina = anfitrion.EsperarPagina<T>();
            Assert.NotNull(pagina);
            return pagina;
        }

        /// <summary>
        /// Mi perfil (menu), then its row with that name.
        /// </summary>
        T Perfil<T>(string fila) where T : Page
        {
            var perfil = Menu<ProtecionWEPIDPage>("Mi perfil");
            // The profile's rows may not exist yet, so it waits for a label with that text before
            // tapping it.
            Assert.True(anfitrion.EsperarHasta(() => anfitrion.Buscar<Label>(perfil, l => l.Text == fila) != null));
            anfitrion.Tocar(perfil, fila);
            return Esperar<T>();
        }

        /// <summary>
        /// Taps the row of the page's list that holds the item matching the condition.
        /// </summary>
        void TocarFila(Page pagina, Func<ContenidoCarteraDTO, bool> condicion)
        {
            // Waits until some list on the page has a matching item, since the items arrive after
            // the page appears.
            Assert.True(anfitrion.EsperarHasta(() => Interfaz.Descendientes(pagina).OfType<ListView>().Any(l => l.ItemsSource != null && l.ItemsSource.OfType<ContenidoCarteraDTO>().Any(condicion))));
            anfitrion.Ejecutar(() =>
            {
                var lista = Interfaz.Descendientes(pagina).OfType<ListView>().First(l => l.ItemsSource != null && l.ItemsSource.OfType<ContenidoCarteraDTO>().Any(condicion));
                // Taps the row at the index of the first matching item in the list's source.
                lista.NotifyRowTapped(lista.ItemsSource.OfType<ContenidoCarteraDTO>().ToList().FindIndex(x => condicion(x)), null);
            });
        }



        /// <summary>
        /// Registers an identification or a card for the signed-in client through the app's own services.
        /// </summary>
        void Registrar(ContenidoCarteraDTO elemento)
        {
            // The async action runs on the UI thread; Wait blocks the test until the service call
            // has finished.
            anfitrion.Ejecutar(async () =>
            {
                // Sends the item for the client currently signed in.
                elemento.GuidCliente = Settings.GuidCliente;
                var locator = CommonServiceLocator.ServiceLocator.Current;
                // An empty identification type means the item is a card, so it goes to the card
                // service; otherwise it goes to the identification service.
                var resultado = elemento.GuidTipoIdentificacion == Guid.Empty
                    ? await locator.GetInstance<ITarjetasService>().AgregarTarjetaAsync(elemento, CancellationToken.None)
                    : await locator.GetInstance<IIdentificacionesService>().AgregarIdentificacionAsync(elemento, CancellationToken.None);
                // Fails with the service's message when the server rejects the item.
                Assert.True(resultado.ProcesoExitoso, resultado.Mensaje);
            }).Wait();
        }

        /// <summary>
        /// Passport valid from a year ago to five years ahead; enCartera says whether it starts in
        /// the wallet.
        /// </summary>
        static ContenidoCarteraDTO Pasaporte(bool enCartera) => new ContenidoCarteraDTO { GuidTipoIdentificacion = TipoIdentificacion.GuidPasaporte, FolioIdentificacion = "G12345678", VigenciaInicial = DateTime.Today.AddYears(-1), VigenciaFinal = DateTime.Today.AddYears(5), EstaEnCartera = enCartera };

        /// <summary>
        /// Uses the first bank on the server and month "12", with the year as two digits three
        /// years ahead; in 2025 that is 25 + 3 = "28".
        /// </summary>
        ContenidoCarteraDTO Tarjeta(string numero, bool enCartera) => new ContenidoCarteraDTO { GuidBancosTarjeta = fixture.Estado.Bancos.First().GuidBancosTarjeta, NumeroTarjeta = numero, MesVigencia = "12", AnioVigencia = (DateTime.Today.Year % 100 + 3).ToString(), TipoTarjeta = TipoTarjeta.Credito, EstaEnCartera = enCartera };

        /// <summary>
        /// The wallet's vertical list views of that kind (not the carousel page).
        /// </summary>
        static T[] EnLista<T>(Page cartera) where T : View => Interfaz.Descendientes(cartera).OfType<T>().Where(v => !(v.Parent is CarouselView.FormsPlugin.Abstractions.CarouselViewControl)).ToArray();

        /// <summary>
        /// Reads a field of a server-side JSON record as text.
        /// </summary>
        static string Texto(JObject elemento, string campo) => (string)elemento[campo];

        [Fact]
        public void IdentificacionSeAgregaYEditaConFolioYAniosDeINE()
        {
            Entrar();
            var lista = Perfil<IdentificacionesPage>("Identificaciones");
            anfitrion.Pulsar(lista, "AGREGAR IDENTIFICACIÓN");
            anfitrion.Pulsar(lista, AppResources.EtiquetaINE);
            var agregar = Esperar<AgregarIdentificacionPage>();
            var folio = anfitrion.Ejecutar(() => agregar.FindByName<Entry>("NumeroEntry"));
            // The INE folio field accepts at most 18 characters.
            Assert.Equal(18, anfitrion.Ejecutar(() => folio.MaxLength));
            // GUARDAR stays disabled while the form is empty.
            Assert.False(anfitrion.Habilitado(agregar, "GUARDAR"));

            int anio = DateTime.Today.Year;
            anfitrion.Escribir(folio, "IDMEX1234567");
            anfitrion.Ejecutar(() => folio.SendCompleted());
            // Taps the last entry with placeholder AAAA before the year pickers are read.
            anfitrion.TocarVista(anfitrion.Ejecutar(() => Interfaz.Descendientes(agregar).OfType<Entry>().Last(e => e.Placeholder == "AAAA")));
            var inicial = anfitrion.Ejecutar(() => agregar.FindByName<Picker>("VigenciaInicialPicker"));
            var final = anfitrion.Ejecutar(() => agregar.FindByName<Picker>("VigenciaFinalPicker"));
            // The start-year picker lists 21 years from this year down to 20 years ago; in 2025,
            // 2025 to 2005.
            Assert.Equal(Enumerable.Range(anio - 20, 21).Reverse(), anfitrion.Ejecutar(() => inicial.ItemsSource.Cast<int>().ToList()));
            // The end-year picker lists 21 years from this year up; in 2025, 2025 to 2045.
            Assert.Equal(Enumerable.Range(anio, 21), anfitrion.Ejecutar(() => final.ItemsSource.Cast<int>().ToList()));
            anfitrion.Ejecutar(() =>
            {
                inicial.SelectedItem = anio - 3;
                final.SelectedItem = anio + 7;
            });
            // Alert count before saving; EsperarMensaje waits for the message among alerts after
            // it.
            int alertas = anfitrion.Alertas.Length;
            anfitrion.Pulsar(agregar, "GUARDAR");
            anfitrion.EsperarMensaje(alertas, AppResources.IdentificacionAgregada);
            lista = Esperar<IdentificacionesPage>();
            var guardada = Usuario.Identificaciones.Single();
            Assert.Equal("IDMEX1234567", Texto(guardada, "FolioIdentificacion"));
            // Only years are picked: the start is saved as January 1 of that year and the end as
            // December 31; in 2025, 2022-01-01 and 2032-12-31.
            Assert.Equal(new DateTime(anio - 3, 1, 1), guardada["VigenciaInicial"].ToObject<DateTime>());
            Assert.Equal(new DateTime(anio + 7, 12, 31), guardada["VigenciaFinal"].ToObject<DateTime>());

            // Opens the saved identification from its row and edits it from the detail page.
            TocarFila(lista, x => x.FolioIdentificacion == "IDMEX1234567");
            anfitrion.Tocar(Esperar<DetalleIdentificacionPage>(), "EDITAR");
            agregar = Esperar<AgregarIdentificacionPage>();
            // The edit page fills the start-year picker with the same 21 years.
            Assert.Equal(21, anfitrion.Ejecutar(() => agregar.FindByName<Picker>("VigenciaInicialPicker").ItemsSource.Count));
            anfitrion.Escribir(anfitrion.Ejecutar(() => agregar.FindByName<Entry>("NumeroEntry")), "IDMEX7654321");
            alertas = anfitrion.Alertas.Length;
            anfitrion.Pulsar(agregar, "GUARDAR");
            anfitrion.EsperarMensaje(alertas, AppResources.IdentificaionActualizada);
            Esperar<IdentificacionesPage>();
            // The edit replaced the one identification's folio and added no second record.
            Assert.Equal("IDMEX7654321", Texto(Usuario.Identificaciones.Single(), "FolioIdentificacion"));
        }

        [Fact]
        public void DetalleDeIdentificacionLaGuardaEnCarteraYLaElimina()
        {
            Entrar();
            // Seeded outside the wallet, so the detail page offers to add it.
            Registrar(Pasaporte(false));
            var lista = Perfil<IdentificacionesPage>("Identificaciones");
            TocarFila(lista, x => x.FolioIdentificacion == "G12345678");
            var detalle = Esperar<DetalleIdentificacionPage>();
            int alertas = anfitrion.Alertas.Length;
            anfitrion.Tocar(detalle, AppResources.EtiquetaAgregarCartera);
            anfitrion.EsperarMensaje(alertas, AppResources.MensajeAgregadoEnCartera);
            // The server record now has the wallet flag set.
            Assert.True((bool)Usuario.Identificaciones.Single()["EstaEnCartera"]);

            // The same detail page then deletes the item; the earlier alert count still works
            // because a different message is awaited.
            anfitrion.Tocar(detalle, "ELIMINAR");
            anfitrion.EsperarMensaje(alertas, AppResources.IdentificacionEliminada);
            Esperar<IdentificacionesPage>();
            // The delete also removed the record on the server.
            Assert.Empty(Usuario.Identificaciones);
        }

        [Fact]
        public void TarjetaVencidaSeRechazaYNoPasanDeCinco()
        {
            Entrar();
            // Seeds four cards with numbers ending 1 to 4, so the card added through the page is
            // the fifth.
            for (int i = 1; i <= 4; i++)
            {
                Registrar(Tarjeta("411111111111111" + i, false));
            }
            var lista = Perfil<TarjetasPage>("Tarjetas de crédito o débito");
            // Waits until the list view model has loaded all four seeded cards.
            Assert.True(anfitrion.EsperarHasta(() => ((TarjetasViewModel)lista.BindingContext).ListaTarjetas.Count == 4));
            anfitrion.Pulsar(lista, "AGREGAR TARJETA");
            anfitrion.Pulsar(lista, AppResources.EtiquetaTarjetaCredito);
            var agregar = Esperar<AgregarTarjetaPage>();
            var banco = anfitrion.Ejecutar(() => agregar.FindByName<Picker>("BancoPicker"));
            // Banks load from the server after the page opens, so it waits before selecting the
            // first.
            Assert.True(anfitrion.EsperarHasta(() => banco.ItemsSource != null && banco.ItemsSource.Count > 0));
            anfitrion.Ejecutar(() => banco.SelectedIndex = 0);
            anfitrion.Escribir(anfitrion.Ejecutar(() => agregar.FindByName<Entry>("NumeroEntry")), "5555555555554444");
            anfitrion.Escribir(anfitrion.Ejecutar(() => agregar.FindByName<Entry>("MesEntry")), "01");
            var anio = anfitrion.Ejecutar(() => agregar.FindByName<Entry>("AnioEntry"));
            // Last year as two digits (in 2025, "24"), so the card is already expired.
            anfitrion.Escribir(anio, ((DateTime.Today.Year - 1) % 100).ToString("D2"));
            int alertas = anfitrion.Alertas.Length;
            anfitrion.Pulsar(agregar, "GUARDAR");
            // The expired card is refused with the expiry message and is not stored, so the server
            // still has four.
            anfitrion.EsperarMensaje(alertas, AppResources.MensajeVigenciaInValida);
            Assert.Equal(4, Usuario.Tarjetas.Count);

            // Two years ahead is accepted on the same form.
            anfitrion.Escribir(anio, ((DateTime.Today.Year + 2) % 100).ToString("D2"));
            anfitrion.Pulsar(agregar, "GUARDAR");
            anfitrion.EsperarMensaje(alertas, string.Format(AppResources.TarjetaAgregadaExito, "Crédito"));
            lista = Esperar<TarjetasPage>();
            // The server stored the last four digits and recorded the brand as MASTERCARD for a
            // number starting with 5555.
            Assert.Contains(Usuario.Tarjetas, t => Texto(t, "CuatroDigitos") == "4444" && (int)t["Brand"] == (int)TipoBrand.MASTERCARD);
            Assert.True(anfitrion.EsperarHasta(() => ((TarjetasViewModel)lista.BindingContext).ListaTarjetas.Count == 5));

            alertas = anfitrion.Alertas.Length;
            anfitrion.Pulsar(lista, "AGREGAR TARJETA");
            // A sixth add is refused with the limit message, and the add options are not shown.
            anfitrion.EsperarMensaje(alertas, AppResources.MensajeMaximoTarjetas);
            Assert.False(anfitrion.Ejecutar(() => ((TarjetasViewModel)lista.BindingContext).MostrarOpciones));
        }

        [Fact]
        public void DetalleDeTarjetaLaGuardaEnCarteraLaEditaYLaElimina()
        {
            Entrar();
            // Seeded outside the wallet, so the detail page offers to add it.
            Registrar(Tarjeta("4111111111111111", false));
            var lista = Perfil<TarjetasPage>("Tarjetas de crédito o débito");
            TocarFila(lista, x => x.CuatroDigitos == "1111");
            var detalle = Esperar<DetalleTarjetaPage>();
            int alertas = anfitrion.Alertas.Length;
            anfitrion.Tocar(detalle, AppResources.EtiquetaAgregarCartera);
            anfitrion.EsperarMensaje(alertas, AppResources.MensajeTarjetaAgregadaEnCartera);
            Assert.True((bool)Usuario.Tarjetas.Single()["EstaEnCartera"]);

            anfitrion.Tocar(detalle, "EDITAR");
            var editar = Esperar<AgregarTarjetaPage>();
            // Sets the cut-off day to 15 from the edit page.
            anfitrion.Escribir(anfitrion.Ejecutar(() => editar.FindByName<Entry>("DiaCorteEntry")), "15");
            // GUARDAR becomes enabled only once the form accepts the change, so it waits for that.
            Assert.True(anfitrion.EsperarHasta(() => anfitrion.Habilitado(editar, "GUARDAR")));
            anfitrion.Pulsar(editar, "GUARDAR");
            anfitrion.EsperarMensaje(alertas, AppResources.TarjetaActualizada);
            lista = Esperar<TarjetasPage>();
            // The server stores the cut-off day as text.
            Assert.Equal("15", Texto(Usuario.Tarjetas.Single(), "DiaDeCorte"));

            TocarFila(lista, x => x.CuatroDigitos == "1111");
            anfitrion.Tocar(Esperar<DetalleTarjetaPage>(), "ELIMINAR");
            anfitrion.EsperarMensaje(alertas, AppResources.TarjetaEliminada);
            Esperar<TarjetasPage>();
            Assert.Empty(Usuario.Tarjetas);
        }

        [Fact]
        public void MiCarteraMuestraLoQueEstaEnEllaYLoQuitaEditaYElimina()
        {
            Entrar();
            Registrar(Pasaporte(true));
            Registrar(Tarjeta("4111111111111111", true));
            // A permanent cédula not placed in the wallet, so the wallet shows only the passport
            // and the card.
            Registrar(new ContenidoCarteraDTO { GuidTipoIdentificacion = TipoIdentificacion.GuidCedula, FolioIdentificacion = "87654321", VigenciaInicial = DateTime.Today, EsPermanente = true });
            var cartera = Menu<MiCarteraPage>("Mi cartera");
            var vm = (MiCarteraViewModel)cartera.BindingContext;
            // Counts only the vertical list views, ignoring the carousel's copies, and waits for
            // loading to finish.
            Assert.True(anfitrion.EsperarHasta(() => EnLista<IdentificacionView>(cartera).Length == 1 && EnLista<TarjetaView>(cartera).Length == 1 && !vm.IsBusy));

            anfitrion.TocarVista(anfitrion.Ejecutar(() => EnLista<TarjetaView>(cartera).Single()));
            // Tapping the card opens the carousel with that card selected.
            Assert.True(anfitrion.EsperarHasta(() => vm.MostrarCarousel && vm.ClienteIdentificacionSeleccionada.CuatroDigitos == "1111" && !vm.IsBusy));
            int alertas = anfitrion.Alertas.Length;
            // Removing the card from the wallet clears its flag on the server and leaves only the
            // passport in the wallet lists.
            anfitrion.Tocar(cartera, AppResources.EtiquetaQuitarCartera);
            anfitrion.EsperarMensaje(alertas, AppResources.MensajeTarjetaQuitadaEnCartera);
            Assert.False((bool)Usuario.Tarjetas.Single()["EstaEnCartera"]);
            Assert.True(anfitrion.EsperarHasta(() => vm.ListaTarjetas.Count == 0 && vm.ListaTarjetasIdentificaciones.Count == 1 && !vm.IsBusy));

            // With the card gone, EDITAR acts on the passport, the only item left in the wallet.
            anfitrion.Tocar(cartera, "EDITAR");
            var editar = Esperar<AgregarIdentificacionPage>();
            anfitrion.Escribir(anfitrion.Ejecutar(() => editar.FindByName<Entry>("NumeroEntry")), "G87654321");
            anfitrion.Pulsar(editar, "GUARDAR");
            anfitrion.EsperarMensaje(alertas, AppResources.IdentificaionActualizada);
            // After saving, the app returns to the same wallet page instance instead of a new one.
            Assert.Same(cartera, Esperar<MiCarteraPage>());
            Assert.Equal("G87654321", Texto(Usuario.Identificaciones.First(), "FolioIdentificacion"));

            // Waits for the wallet to reload with the new folio before deleting the passport.
            Assert.True(anfitrion.EsperarHasta(() => !vm.IsBusy && vm.ClienteIdentificacionSeleccionada.FolioIdentificacion == "G87654321"));
            anfitrion.Tocar(cartera, "ELIMINAR");
            anfitrion.EsperarMensaje(alertas, AppResources.IdentificacionEliminada);
            // With nothing left in the wallet, the empty-wallet label becomes visible.
            Assert.True(anfitrion.EsperarHasta(() => !vm.IsBusy && anfitrion.Buscar<Label>(cartera, l => l.Text == AppResources.SinIdentificacionesEnCartera).IsVisible));
            // The cédula was never in the wallet, so deleting from the wallet did not touch it.
            Assert.Equal("87654321", Texto(Usuario.Identificaciones.Single(), "FolioIdentificacion"));
        }

        [Fact]
        public void IdentificacionReportadaSeRecuperaDesdeSuDetalle()
        {
            Entrar();
            Registrar(Pasaporte(true));
            var lista = Perfil<IdentificacionesPage>("Identificaciones");
            TocarFila(lista, x => x.FolioIdentificacion == "G12345678");
            anfitrion.Tocar(Esperar<DetalleIdentificacionPage>(), AppResources.EtiquetaAsistenciaRobo);
            var reporte = Esperar<ReportarIdentificacionPage>();
            // ENVIAR stays disabled until a reason is chosen.
            Assert.False(anfitrion.Habilitado(reporte, "ENVIAR"));
            anfitrion.Tocar(reporte, "Robo");
            int alertas = anfitrion.Alertas.Length;
            anfitrion.Pulsar(reporte, "ENVIAR");
            // Sending shows a prompt offering to go to alerts and naming what the report covered.
            Assert.True(anfitrion.EsperarHasta(() => Pantalla.Alertas.Skip(alertas).Any(a => a.Accept == "IR A ALERTAS" && a.Message == "Contenido incluido: identificación")));
            lista = Esperar<IdentificacionesPage>();
            Assert.Equal((int)TipoIncidente.Robo, (int)Usuario.Identificaciones.Single()["TipoIncidente"]);
            // The report also created a client alert that starts with the item and the reason.
            Assert.Contains(Usuario.Alertas, a => a.Descripcion.StartsWith("Pasaporte: reportada por Robo"));

            // Finds the row by its reported state rather than by folio.
            TocarFila(lista, x => x.TipoIncidente == TipoIncidente.Robo);
            anfitrion.Tocar(Esperar<DetalleIdentificacionPage>(), AppResources.EtiquetaAsistenciaRecupereIdentificacion);
            anfitrion.EsperarMensaje(alertas, AppResources.MensajeIdentificaciónRecuperada);
            // Recovering from the detail page returns the incident to Normal on the server.
            Assert.Equal((int)TipoIncidente.Normal, (int)Usuario.Identificaciones.Single()["TipoIncidente"]);
        }

        [Fact]
        public void CarteraReportadaSeRecuperaOSeGeneraNueva()
        {
            Entrar();
            Registrar(Tarjeta("4111111111111111", true));
            Registrar(Pasaporte(true));
            var cartera = Menu<MiCarteraPage>("Mi cartera");
            var vm = (MiCarteraViewModel)cartera.BindingContext;
            // Waits until the wallet lists both seeded items.
            Assert.True(anfitrion.EsperarHasta(() => vm.ListaTarjetasIdentificaciones.Count == 2 && !vm.IsBusy));

            // One item: reported from the carousel, then recovered there.
            anfitrion.TocarVista(anfitrion.Ejecutar(() => EnLista<TarjetaView>(cartera).Single()));
            Assert.True(anfitrion.EsperarHasta(() => vm.ClienteIdentificacionSeleccionada.CuatroDigitos == "1111" && !vm.IsBusy));
            anfitrion.Tocar(cartera, AppResources.EtiquetaAsistenciaRobo);
            var reporte = Esperar<ReportarIdentificacionPage>();
            anfitrion.Tocar(reporte, "Extravío");
            anfitrion.Pulsar(reporte, "ENVIAR");
            Assert.Same(cartera, Esperar<MiCarteraPage>());
            Assert.Equal((int)TipoIncidente.Extravio, (int)Usuario.Tarjetas.Single()["TipoIncidente"]);
            // Waits for the wallet to reload with the card marked as lost.
            Assert.True(anfitrion.EsperarHasta(() => !vm.IsBusy && vm.ListaTarjetas.Single().TipoIncidente == TipoIncidente.Extravio));
            // Moves the carousel to the card's position so its recover option applies to the card.
            anfitrion.Ejecutar(() => vm.SwipeCarouselCommand.Execute(vm.ListaTarjetasIdentificaciones.IndexOf(vm.ListaTarjetas.Single())));
            int alertas = anfitrion.Alertas.Length;
            // The recover label's text begins with "RECUPERÉ MI", so it is found by that prefix.
            anfitrion.TocarVista(anfitrion.Buscar<Label>(cartera, l => l.Text != null && l.Text.StartsWith("RECUPERÉ MI")));
            anfitrion.EsperarMensaje(alertas, AppResources.MensajeTarjetaRecuperada);
            Assert.Equal((int)TipoIncidente.Normal, (int)Usuario.Tarjetas.Single()["TipoIncidente"]);

            // The whole wallet: reported, recovered, reported again, then a new one.
            Assert.True(anfitrion.EsperarHasta(() => !vm.IsBusy && vm.ListaTarjetasIdentificaciones.Count == 1));
            // Hides the carousel so the whole-wallet actions are used.
            anfitrion.Ejecutar(() => vm.MostrarCarousel = false);
            // Two passes: the first reports the wallet and recovers it; the second reports it
            // again and generates a new wallet.
            for (int vez = 0; vez < 2; vez++)
            {
                anfitrion.Tocar(cartera, AppResources.EtiquetaAsistenciaRoboCartera);
                reporte = Esperar<ReportarIdentificacionPage>();
                anfitrion.Tocar(reporte, "Robo");
                // On the first pass the host answers the prompt itself; on the second the test
                // waits for it and accepts it. The finally block sets the flag back to true for
                // the rest of the test and later tests.
                anfitrion.ResponderAlertasSolo = vez == 0;
                try
                {
                    anfitrion.Pulsar(reporte, "ENVIAR");
                    if (vez == 1)
                    {
                        var pregunta = anfitrion.EsperarAlerta();
                        Assert.Equal("IR A ALERTAS", pregunta.Accept);
                        // Accepting the prompt opens the notifications page, so the wallet is
                        // reopened from the menu.
                        anfitrion.Responder(pregunta, true);
                        Esperar<ConsultaNotificacionesGeneralesPage>();
                        cartera = Menu<MiCarteraPage>("Mi cartera");
                    }
                }
                finally
                {
                    anfitrion.ResponderAlertasSolo = true;
                }
                Assert.Same(cartera, Esperar<MiCarteraPage>());
                // The server marks the wallet as stolen and records a matching client alert.
                Assert.True(Usuario.EstatusRoboCartera);
                Assert.Contains(Usuario.Alertas, a => a.Descripcion == "Cartera reportada por Robo.");
                Assert.True(anfitrion.EsperarHasta(() => !vm.IsBusy && vm.CarteraIdentificacion.EstatusRoboCartera));
                // Recovers the wallet on the first pass and generates a new one on the second.
                anfitrion.Tocar(cartera, vez == 0 ? AppResources.EtiquetaRecupereMiCartera : AppResources.EtiquetaGenerarNuevaCartera);
                Assert.True(anfitrion.EsperarHasta(() => !Usuario.EstatusRoboCartera && !vm.IsBusy && !vm.CarteraIdentificacion.EstatusRoboCartera));
                // Recovery returns the passport to Normal; generating a new wallet leaves it
                // marked as stolen.
                Assert.Equal(vez == 0 ? TipoIncidente.Normal : TipoIncidente.Robo, (TipoIncidente)(int)Usuario.Identificaciones.Single()["TipoIncidente"]);
            }
            // After the new wallet, no item remains in the wallet, either in the app or on the
            // server.
            Assert.True(anfitrion.EsperarHasta(() => vm.ListaTarjetasIdentificaciones.Count == 0));
            Assert.DoesNotContain(Usuario.Identificaciones.Concat(Usuario.Tarjetas), e => (bool)e["EstaEnCartera"]);
        }

        [Fact]
        public void AyudaAbrePreguntasChatAsistenteYLlamada()
        {
            // A second client with a distinct first name, used to check the chat after switching
            // clients.
            string otro = fixture.ClienteVigente();
            fixture.Estado.UsuarioPorTelefono(otro).Cliente.PrimerNombre = "Beatriz";
            Entrar();
            var ayuda = Menu<AyudaPage>("Ayuda");
            anfitrion.Tocar(ayuda, "Preguntas frecuentes");
            Esperar<PreguntasFrecuentesPage>();
            anfitrion.Atras();
            anfitrion.Tocar(Esperar<AyudaPage>(), "¿Tienes preguntas? Por Chat");
            var chat = Esperar<ChatPage>();
            var html = anfitrion.Ejecutar(() => ((ChatViewModel)chat.BindingContext).HtmlSource);
            // The chat page's HTML sets the signed-in client's name and an email built from the
            // phone number.
            Assert.Contains("setName('Ana Prueba", html);
            Assert.Contains("setEmail('ana" + telefono + "@correo.mx')", html);
            anfitrion.Atras();
            anfitrion.Tocar(Esperar<AyudaPage>(), "Asistente de inicio");
            anfitrion.Tocar(Esperar<AsistentePage>(), "NO UTILIZAR EL ASISTENTE");
            anfitrion.Tocar(Esperar<AyudaPage>(), AppResources.NotaAyuda);
            // Skipping the assistant from help turns the assistant setting off.
            Assert.False(anfitrion.Ejecutar(() => Settings.AsistenteActivo));
            // Tapping the help note opens a tel: address, which the host records in UrisAbiertas.
            Assert.Contains(new Uri("tel:018005550100"), anfitrion.UrisAbiertas);

            // Another client signs in without a restart: the chat takes that client.
            var ingreso = Menu<IngresoPage>("Cerrar sesión");
            anfitrion.Ingresar(ingreso, otro, "Secreta123");
            anfitrion.Pulsar(ingreso, "INGRESAR");
            anfitrion.Tocar(Esperar<AsistentePage>(), "NO UTILIZAR EL ASISTENTE");
            anfitrion.EsperarInicio();
            anfitrion.Tocar(Menu<AyudaPage>("Ayuda"), "¿Tienes preguntas? Por Chat");
            chat = Esperar<ChatPage>();
            html = anfitrion.Ejecutar(() => ((ChatViewModel)chat.BindingContext).HtmlSource);
            // The chat now carries the second client's name and email.
            Assert.Contains("setName('Beatriz Prueba');", html);
            Assert.Contains("setEmail('ana" + otro + "@correo.mx')", html);
        }

        [Fact]
        public void PreguntasFrecuentesPorCategoriaYPorBusqueda()
        {
            Entrar();
            anfitrion.Tocar(Menu<AyudaPage>("Ayuda"), "Preguntas frecuentes");
            var preguntas = Esperar<PreguntasFrecuentesPage>();
            var categorias = fixture.Estado.CategoriasPreguntas;
            var categoria = categorias.First();
            var pregunta = categoria["Preguntas"].First();
            // Waits for one view per server category and for the first question's label to show.
            Assert.True(anfitrion.EsperarHasta(() => Interfaz.Descendientes(preguntas).OfType<PreguntasFrecuentesView>().Count() == categorias.Count
                && anfitrion.Buscar<Label>(preguntas, l => l.Text == (string)pregunta["TextoPregunta"]) != null));
            anfitrion.Tocar(preguntas, (string)categoria["NombreCategoria"]);
            // Tapping a category's name expands its detail.
            Assert.True(anfitrion.Ejecutar(() => ((CategoriaPreguntaDTO)Interfaz.Descendientes(preguntas).OfType<PreguntasFrecuentesView>().First().BindingContext).EsVisibleDetalle));
            anfitrion.Tocar(preguntas, (string)pregunta["TextoPregunta"]);
            var detalle = Esperar<DetallePreguntaPage>();
            // The question's detail page shows the answer from the server.
            Assert.NotNull(anfitrion.Buscar<Label>(detalle, l => l.Text == (string)pregunta["TextoRespuesta"]));
            anfitrion.Atras();

            // Uses the longest word of the last question as the search term.
            var palabra = ((string)categorias.Last()["Preguntas"].Last()["TextoPregunta"]).Split(' ').OrderByDescending(p => p.Length).First();
            // Expected results: all questions containing the word, ignoring case, in category
            // order.
            var esperadas = categorias.SelectMany(c => c["Preguntas"]).Select(p => (string)p["TextoPregunta"]).Where(t => t.ToLower().Contains(palabra.ToLower())).ToList();
            // The term is entered in upper case, so the search must ignore case.
            anfitrion.Ejecutar(() => preguntas.FindByName<SearchBar>("SearchBar").Text = palabra.ToUpper());
            // The category list is hidden while a search is shown.
            Assert.False(anfitrion.Ejecutar(() => preguntas.FindByName<ScrollView>("CategoriaListaScrollView").IsVisible));
            var lista = anfitrion.Ejecutar(() => preguntas.FindByName<ListView>("PreguntasLista"));
            Assert.Equal(esperadas, anfitrion.Ejecutar(() => lista.ItemsSource.Cast<PreguntaFrecuenteDTO>().Select(p => p.TextoPregunta).ToList()));
            // The word must narrow the list, otherwise the filter would be untested.
            Assert.True(esperadas.Count < categorias.Sum(c => c["Preguntas"].Count()));
            anfitrion.Ejecutar(() => lista.NotifyRowTapped(0, null));
            // Tapping the first result opens the detail of that question.
            Assert.Equal(esperadas[0], anfitrion.Ejecutar(() => ((PreguntaFrecuenteDTO)Esperar<DetallePreguntaPage>().BindingContext).TextoPregunta));
        }

        [Fact]
        public void AsistenteMuestraCarruselYConfiguracionYAlFinalizarVaAInicio()
        {
            telefono = fixture.ClienteVigente();
            // Does not skip the assistant, so this test drives the assistant page itself.
            var asistente = (AsistentePage)fixture.IniciarSesion(telefono);
            var vm = (AsistenteViewModel)asistente.BindingContext;
            // Waits until the carousel's three slides have loaded.
            Assert.True(anfitrion.EsperarHasta(() => vm.CarouselLista.Count == 3));
            anfitrion.Pulsar(asistente, "INICIAR");
            Assert.True(anfitrion.Ejecutar(() => vm.CarouselVisible));
            // The cards slide offers identifications and cards, in that order.
            Assert.Equal(new[] { "Identificaciones", "Tarjetas de crédito y/o débito" }, anfitrion.Ejecutar(() => vm.TarjetasLista.Select(o => o.Descripcion).ToArray()));
            var configuracion = anfitrion.Ejecutar(() => asistente.FindByName<ListView>("ConfiguracionListView"));
            // The "Nombre completo" row opens the personal information page.
            anfitrion.Ejecutar(() => configuracion.NotifyRowTapped(vm.ConfiguracionLista.ToList().FindIndex(o => o.Descripcion == "Nombre completo"), null));
            Esperar<InformacionPersonalPage>();
            anfitrion.Atras();
            // Back returns to the same assistant page instance.
            Assert.Same(asistente, Esperar<AsistentePage>());

            // Moves to the second slide, whose second row opens the card list.
            anfitrion.Ejecutar(() => asistente.FindByName<CarouselView.FormsPlugin.Abstractions.CarouselViewControl>("AsistenteCarousel").Position = 1);
            var tarjetas = anfitrion.Ejecutar(() => asistente.FindByName<ListView>("TarjetasListView"));
            anfitrion.Ejecutar(() => tarjetas.NotifyRowTapped(1, null));
            Esperar<TarjetasPage>();
            anfitrion.Atras();
            // Moves to the last slide, where FINALIZAR ASISTENTE is pressed.
            anfitrion.Ejecutar(() => asistente.FindByName<CarouselView.FormsPlugin.Abstractions.CarouselViewControl>("AsistenteCarousel").Position = 2);
            anfitrion.Pulsar(asistente, "FINALIZAR ASISTENTE");
            Esperar<InicioPage>();
            // Finishing records this phone as the last one signed in and turns the assistant off.
            Assert.Equal(telefono, anfitrion.Ejecutar(() => Settings.UltimoNumeroLogueado));
            Assert.False(anfitrion.Ejecutar(() => Settings.AsistenteActivo));
        }
    }
}
