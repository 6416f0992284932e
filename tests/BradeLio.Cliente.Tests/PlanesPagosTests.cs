/*
 * Drives the client app through its real pages to exercise plan details, plan changes by
 * activation code or by charge, cancellation, reactivation, payment cards and legal texts, and
 * checks both what the pages show and what the shared server state in fixture.Estado records. Each
 * test takes a phone number from fixture.ClienteVigente, signs in through Abrir or
 * AbrirDesdePerfil, and then acts on pages through anfitrion, with UI access wrapped in Ejecutar
 * and every check wrapped in a wait. Alert checks all follow one pattern: note Alertas.Length
 * before an action, then look only at alerts added after it. Flows that end in a sign-out go
 * through PulsarYEsperarCierre, and the test signs in again to read the result back. Some tests
 * write to fixture.Estado directly to force a branch, by clearing cards, setting the service state
 * or adding a card.
 */
using System;
using System.Linq;
using BradeLio.Cliente.Controls;
using BradeLio.Cliente.Models.Enumerators;
using BradeLio.Cliente.Models.Objetos;
using BradeLio.Cliente.Resources;
using BradeLio.Cliente.ViewModels;
using BradeLio.Cliente.Views;
using BradeLio.Host;
using BradeLio.Servidor;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using Xunit;

namespace BradeLio.Cliente.Tests
{
    /// <summary>
    /// Plan, payment and legal jobs of a client whose plan is in force.
    /// </summary>
    [Collection("App")]
    public class PlanesPagosTests
    {
        /// <summary>
        /// Shared by every test in the "App" collection, so any change a test makes to server state
        /// or to host settings is seen by the tests that run after it.
        /// </summary>
        readonly AnfitrionFixture fixture;
        readonly Anfitrion anfitrion;

        public PlanesPagosTests(AnfitrionFixture fixture)
        {
            this.fixture = fixture;
            anfitrion = fixture.Anfitrion;
        }

        /// <summary>
        /// Menu selection goes through anfitrion.Ejecutar, like every other UI access in this
        /// class.
        /// </summary>
        void Menu(int opcion) => anfitrion.Ejecutar(() => MenuViewModel.SeleccionarItemAction(opcion));

        /// <summary>
        /// Signs in and opens the side menu's item; answers the page it shows.
        /// </summary>
        T Abrir<T>(string telefono, int opcion) where T : Page
        {
            fixture.IniciarSesion(telefono);
            Menu(opcion);
            return anfitrion.EsperarPagina<T>();
        }

        /// <summary>
        /// Signs in, opens Mi perfil and taps its row; answers the page it opens.
        /// </summary>
        T AbrirDesdePerfil<T>(string telefono, string fila) where T : Page
        {
            // Menu item 6 is the one expected to land on ProtecionWEPIDPage.
            var perfil = Abrir<ProtecionWEPIDPage>(telefono, 6);
            // Waits for the row's label to exist before tapping, so the tap is not tried before
            // the profile page has built that row.
            Assert.True(anfitrion.EsperarHasta(() => anfitrion.Buscar<Label>(perfil, l => l.Text == fila) != null));
            anfitrion.Tocar(perfil, fila);
            return anfitrion.EsperarPagina<T>();
        }

        /// <summary>
        /// Only an exact text match on a visible Label counts, so a hidden label with the same text
        /// does not pass; answers the wait's result so callers can assert on it.
        /// </summary>
        bool HayTexto(Page pagina, string texto) => anfitrion.EsperarHasta(() => anfitrion.Buscar<Label>(pagina, l => l.Text == texto && l.IsVisible) != null);

        /// <summary>
        /// The plan views of the page's plan list, once loaded.
        /// </summary>
        PlanView[] Planes(Page pagina)
        {
            // First waits until at least one PlanView exists, then takes an array inside Ejecutar;
            // the array does not follow later changes, which is why callers that expect changes
            // call Planes again inside a wait.
            Assert.True(anfitrion.EsperarHasta(() => Interfaz.Descendientes(pagina).OfType<PlanView>().Any()));
            return anfitrion.Ejecutar(() => Interfaz.Descendientes(pagina).OfType<PlanView>().ToArray());
        }

        string PlanActual(Page pagina)
        {
            var planes = Planes(pagina);
            // Single throws when no plan, or more than one plan, has PlanActual set, so this also
            // checks that exactly one plan is marked current.
            return anfitrion.Ejecutar(() => planes.Select(v => (PlanDTO)v.BindingContext).Single(p => p.PlanActual).NombrePlan);
        }

        /// <summary>
        /// Taps the first tap gesture in the view or below it.
        /// </summary>
        void Tocar(View vista)
        {
            anfitrion.Ejecutar(() =>
            {
                // Descendientes is searched in order and the first view with a
                // TapGestureRecognizer wins; First throws if there is none.
                var tocada = Interfaz.Descendientes(vista).OfType<View>().First(v => v.GestureRecognizers.OfType<TapGestureRecognizer>().Any());
                tocada.GestureRecognizers.OfType<TapGestureRecognizer>().First().SendTapped(tocada);
            });
        }

        /// <summary>
        /// Presses the button, waits for its message and then for the sign-out to the start page that follows;
        /// with <paramref name="pagado"/> the Openpay stand-in pays the charge meanwhile (test code alone sets it).
        /// </summary>
        void PulsarYEsperarCierre(Page pagina, string boton, string mensaje, bool pagado = false)
        {
            // Both counts are taken before the press, so the message wait and the search for
            // MainPage look only at what the press caused.
            var alertas = anfitrion.Alertas.Length;
            var vistas = anfitrion.Ejecutar(() => Pantalla.Historial.Count);
            // CobrosPagados is set before the press and cleared in finally, so a failed wait never
            // leaves charges paying for the tests that follow.
            Openpay.CobrosPagados = pagado;
            try
            {
                anfitrion.Pulsar(pagina, boton);
                anfitrion.EsperarMensaje(alertas, mensaje);
            }
            finally
            {
                Openpay.CobrosPagados = false;
            }
            // Skip(vistas) ignores history from before the press; any MainPage pushed after it
            // counts as the sign-out.
            Assert.True(anfitrion.EsperarHasta(() => Pantalla.Historial.Skip(vistas).Any(p => p is MainPage)));
        }

        /// <summary>
        /// The cards the payment list shows.
        /// </summary>
        FormaPagoDTO[] Tarjetas(Page pagina)
        {
            // Returns a copy of the list's current items; Cast throws if ItemsSource holds
            // anything other than FormaPagoDTO.
            return anfitrion.Ejecutar(() => anfitrion.Buscar<ListView>(pagina).ItemsSource.Cast<FormaPagoDTO>().ToArray());
        }

        void TocarTarjeta(Page pagina, FormaPagoDTO tarjeta)
        {
            anfitrion.Ejecutar(() =>
            {
                var lista = anfitrion.Buscar<ListView>(pagina);
                // The card must be an item of the current ItemsSource, as Tarjetas returns it;
                // otherwise IndexOf yields -1 and the row lookup cannot match.
                var indice = lista.ItemsSource.Cast<FormaPagoDTO>().ToList().IndexOf(tarjeta);
                lista.NotifyRowTapped(indice, lista.TemplatedItems[indice]);
            });
        }

        [Fact]
        public void DetalleDelPlanMuestraSusServiciosYLlevaAConfigurarlos()
        {
            // Menu item 0 opens InicioPage.
            var inicio = Abrir<InicioPage>(fixture.ClienteVigente(), 0);
            // The assertions below expect the detail page to show the first active plan in server
            // state.
            var plan = fixture.Estado.Planes.First(p => p.Activo);
            Assert.True(HayTexto(inicio, AppResources.ServicioActivo));
            anfitrion.Tocar(inicio, AppResources.ServicioActivo);
            var detalle = anfitrion.EsperarPagina<DetallePlanPage>();
            Assert.True(HayTexto(detalle, plan.NombrePlan));
            // One InicioServiciosView per service, monitored and included together: a plan with 3
            // monitored and 2 included services must show 5 views.
            Assert.True(anfitrion.EsperarHasta(() => Interfaz.Descendientes(detalle).OfType<InicioServiciosView>().Count() == plan.ServiciosMonitoreados.Count + plan.ServiciosIncluidos.Count));

            // The service is picked by its bound name; First throws if no "Identificaciones" view
            // exists.
            var identificaciones = anfitrion.Ejecutar(() => Interfaz.Descendientes(detalle).OfType<InicioServiciosView>().First(v => ((DetalleServiciosDTO)v.BindingContext).NombreServicio == "Identificaciones"));
            Tocar(identificaciones);
            // Tapping the service reveals its description, which is read from the same plan's
            // monitored services.
            Assert.True(HayTexto(detalle, plan.ServiciosMonitoreados.First(s => s.NombreServicio == "Identificaciones").Descripcion));
            anfitrion.Pulsar(detalle, "Acceda desde aquí");
            Assert.NotNull(anfitrion.EsperarPagina<IdentificacionesPage>());
        }

        [Fact]
        public void PlanesMarcanElActualYUnCodigoDeActivacionDejaElOtroSinCosto()
        {
            var telefono = fixture.ClienteVigente();
            var actual = fixture.Estado.UsuarioPorTelefono(telefono).Servicio.GuidTipoPlan;
            // Any active plan other than the client's current one; First throws if the server
            // state has only one active plan.
            var otro = fixture.Estado.Planes.First(p => p.Activo && p.GuidTipoPlan != actual);
            var planes = AbrirDesdePerfil<PlanesServicioPage>(telefono, "Planes de servicio");
            Assert.Equal(fixture.Estado.PlanPorGuid(actual).NombrePlan, PlanActual(planes));

            // The activation code field is found as the Entry with a numeric keyboard.
            var entrada = anfitrion.Buscar<Entry>(planes, e => e.Keyboard == Keyboard.Numeric);
            var alertas = anfitrion.Alertas.Length;
            // A code the server did not issue must be rejected with this exact message.
            anfitrion.Escribir(entrada, "123456789");
            anfitrion.Pulsar(planes, "VALIDAR");
            anfitrion.EsperarMensaje(alertas, "El código de activación no es válido.");

            // A code issued by server state for the other plan; once validated, that plan must
            // show as newly selected with cost 0, checked against a fresh Planes on each wait.
            anfitrion.Escribir(entrada, fixture.Estado.CrearCodigoActivacion(otro.GuidTipoPlan));
            anfitrion.Pulsar(planes, "VALIDAR");
            Assert.True(anfitrion.EsperarHasta(() => Planes(planes).Select(v => (PlanDTO)v.BindingContext).Any(p => p.GuidTipoPlan == otro.GuidTipoPlan && p.NuevoSeleccionado && p.Costo == 0)));
            // ELIMINAR must be enabled once a code is applied.
            Assert.True(anfitrion.Habilitado(planes, "ELIMINAR"));

            // Each view's binding context is read inside Ejecutar to find the view of the other
            // plan.
            var vista = Planes(planes).First(v => anfitrion.Ejecutar(() => ((PlanDTO)v.BindingContext).GuidTipoPlan) == otro.GuidTipoPlan);
            Tocar(anfitrion.Buscar<Label>(vista, l => l.Text == "VER DETALLE"));
            anfitrion.Pulsar(planes, "CAMBIARME A ESTE PLAN");
            var cambio = anfitrion.EsperarPagina<CambiarPlanPage>();
            // Confirmed without pagado; with the code applied the change still succeeds and ends
            // in a sign-out.
            PulsarYEsperarCierre(cambio, "CONFIRMAR", AppResources.CambioPlan);
            // Signs in again so the plan list is read back from the server.
            planes = AbrirDesdePerfil<PlanesServicioPage>(telefono, "Planes de servicio");
            Assert.Equal(otro.NombrePlan, PlanActual(planes));
            var vistasPlanes = Planes(planes);
            // The new current plan must keep the cost of 0 that the code gave it.
            Assert.Equal(0, anfitrion.Ejecutar(() => vistasPlanes.Select(v => (PlanDTO)v.BindingContext).Single(p => p.PlanActual).Costo));
        }

        [Fact]
        public void CambioDePlanSeCobraYQuedaEnElServidor()
        {
            var telefono = fixture.ClienteVigente();
            var otro = fixture.Estado.Planes.First(p => p.Activo && p.GuidTipoPlan != fixture.Estado.UsuarioPorTelefono(telefono).Servicio.GuidTipoPlan);
            var planes = AbrirDesdePerfil<PlanesServicioPage>(telefono, "Planes de servicio");
            var vista = Planes(planes).First(v => anfitrion.Ejecutar(() => ((PlanDTO)v.BindingContext).NombrePlan) == otro.NombrePlan);
            Tocar(anfitrion.Buscar<Label>(vista, l => l.Text == "VER DETALLE"));
            anfitrion.Pulsar(planes, "CAMBIARME A ESTE PLAN");
            var cambio = anfitrion.EsperarPagina<CambiarPlanPage>();

            // All the user's cards are removed on the server, so CONFIRMAR sends the client to
            // AgregarFormaPagoPage instead of charging.
            var usuario = fixture.Estado.UsuarioPorTelefono(telefono);
            var tarjetas = usuario.FormasPago.ToList();
            usuario.FormasPago.Clear();
            anfitrion.Pulsar(cambio, "CONFIRMAR");
            Assert.NotNull(anfitrion.EsperarPagina<AgregarFormaPagoPage>());
            // Cards are restored before going back, so the next CONFIRMAR finds a card to charge.
            usuario.FormasPago.AddRange(tarjetas);
            anfitrion.Atras();
            Assert.NotNull(anfitrion.EsperarPagina<CambiarPlanPage>());

            // With a card but with charges not paid, CONFIRMAR must raise some other alert and
            // stay on CambiarPlanPage.
            var alertas = anfitrion.Alertas.Length;
            anfitrion.Pulsar(cambio, "CONFIRMAR");
            Assert.True(anfitrion.EsperarHasta(() => anfitrion.Alertas.Length > alertas));
            Assert.NotEqual(AppResources.CambioPlan, anfitrion.Alertas.Last().Message);
            Assert.IsType<CambiarPlanPage>(anfitrion.PaginaActual);

            // With pagado the charge succeeds, the success message shows and the session ends.
            PulsarYEsperarCierre(cambio, "CONFIRMAR", AppResources.CambioPlan, pagado: true);
            planes = AbrirDesdePerfil<PlanesServicioPage>(telefono, "Planes de servicio");
            Assert.Equal(otro.NombrePlan, PlanActual(planes));
        }

        [Fact]
        public void CancelarPlanPideMotivoYDejaElServicioCancelado()
        {
            var telefono = fixture.ClienteVigente();
            var planes = AbrirDesdePerfil<PlanesServicioPage>(telefono, "Planes de servicio");
            anfitrion.Tocar(planes, "Cancelar servicio");
            var cancelar = anfitrion.EsperarPagina<CancelarPlanPage>();
            // CANCELAR SERVICIO stays disabled until a reason is given.
            Assert.False(anfitrion.Habilitado(cancelar, "CANCELAR SERVICIO"));
            anfitrion.Tocar(cancelar, "Otro");
            // Choosing "Otro" must show both the Entry and its parent, since either one hidden
            // would keep the field out of view.
            Assert.True(anfitrion.EsperarHasta(() => anfitrion.Buscar<Entry>(cancelar).IsVisible && ((View)anfitrion.Buscar<Entry>(cancelar).Parent).IsVisible));
            // Choosing "Otro" alone still leaves the button disabled; typed text is needed too.
            Assert.False(anfitrion.Habilitado(cancelar, "CANCELAR SERVICIO"));
            anfitrion.Escribir(anfitrion.Buscar<Entry>(cancelar), "Me mudo");
            var alertas = anfitrion.Alertas.Length;
            anfitrion.Pulsar(cancelar, "CANCELAR SERVICIO");
            anfitrion.EsperarMensaje(alertas, AppResources.CancelacionPlan);
            // After the message the app must be on InicioPage showing the cancelled state.
            var inicio = anfitrion.EsperarPagina<InicioPage>();
            Assert.True(HayTexto(inicio, AppResources.ServicioCancelado));

            // Signing in again and reading server state shows that the cancellation was stored,
            // not just shown.
            inicio = Abrir<InicioPage>(telefono, 0);
            Assert.True(HayTexto(inicio, AppResources.ServicioCancelado));
            Assert.Equal(ServicioEstados.Cancelado, fixture.Estado.UsuarioPorTelefono(telefono).Servicio.ServicioEstado);
        }

        [Fact]
        public void ReactivarPlanCobraConLaTarjetaPorDefecto()
        {
            var telefono = fixture.ClienteVigente();
            // The service is marked cancelled directly in server state, so the home page offers
            // REACTIVAR SERVICIO.
            fixture.Estado.UsuarioPorTelefono(telefono).Servicio.ServicioEstado = ServicioEstados.Cancelado;
            var inicio = Abrir<InicioPage>(telefono, 0);
            anfitrion.Pulsar(inicio, "REACTIVAR SERVICIO");
            var reactivar = anfitrion.EsperarPagina<SeleccionarPlanReactivarPage>();
            // At least one plan must come preselected.
            Assert.Contains(Planes(reactivar), v => anfitrion.Ejecutar(() => ((PlanDTO)v.BindingContext).Seleccionado));
            anfitrion.Pulsar(reactivar, "CONFIRMAR");
            var pago = anfitrion.EsperarPagina<SeleccionarFormaPagoReactivarPage>();
            // The payment page lists the client's single card.
            Assert.True(anfitrion.EsperarHasta(() => Tarjetas(pago).Length == 1));

            var alertas = anfitrion.Alertas.Length;
            // Without pagado the payment fails with a different alert and the server keeps the
            // service cancelled.
            anfitrion.Pulsar(pago, "PAGAR");
            Assert.True(anfitrion.EsperarHasta(() => anfitrion.Alertas.Length > alertas));
            Assert.NotEqual(AppResources.ReactivacionPlan, anfitrion.Alertas.Last().Message);
            Assert.Equal(ServicioEstados.Cancelado, fixture.Estado.UsuarioPorTelefono(telefono).Servicio.ServicioEstado);

            PulsarYEsperarCierre(pago, "PAGAR", AppResources.ReactivacionPlan, pagado: true);
            inicio = Abrir<InicioPage>(telefono, 0);
            Assert.True(HayTexto(inicio, AppResources.ServicioActivo));
        }

        [Fact]
        public void PagosMuestraElServicioYSusFormasDePago()
        {
            string telefono = fixture.ClienteVigente();
            var pagos = AbrirDesdePerfil<PagosPage>(telefono, "Pagos");
            Assert.True(HayTexto(pagos, AppResources.ServicioActivo));
            var servicio = fixture.Estado.UsuarioPorTelefono(telefono).Servicio;
            // The date is formatted as day/month/four-digit year, from VigenciaFinal.
            Assert.True(HayTexto(pagos, $"Descripción activo: {fixture.Estado.PlanPorGuid(servicio.GuidTipoPlan).NombrePlan} hasta {servicio.VigenciaFinal:dd/MM/yyyy}"));
            anfitrion.Tocar(pagos, "Formas de pago");
            var formas = anfitrion.EsperarPagina<FormasPagoPage>();
            // A client from ClienteVigente has one card, and it is the default.
            Assert.True(anfitrion.EsperarHasta(() => Tarjetas(formas).Length == 1 && Tarjetas(formas)[0].EsPorDefecto));
        }

        [Fact]
        public void FormaDePagoPorDefectoYEliminadaQuedanEnElServidor()
        {
            var telefono = fixture.ClienteVigente();
            var usuario = fixture.Estado.UsuarioPorTelefono(telefono);
            // The card is registered in server state's card store under an id built from the
            // phone, then added to the user with the last argument false; the later checks show it
            // is added as not the default.
            fixture.Estado.TarjetasOpenpay["kprueba" + telefono] = new TarjetaOpenpay { Id = "kprueba" + telefono, Numero = "5555555555554444", Titular = "Ana Prueba", Marca = "mastercard", MesExpiracion = "12", AnioExpiracion = "30" };
            FormasPago.Agregar(fixture.Estado, usuario, "kprueba" + telefono, null, false);
            var pagos = AbrirDesdePerfil<PagosPage>(telefono, "Pagos");
            anfitrion.Tocar(pagos, "Formas de pago");
            var formas = anfitrion.EsperarPagina<FormasPagoPage>();
            Assert.True(anfitrion.EsperarHasta(() => Tarjetas(formas).Length == 2));

            // Alerts stop being answered automatically so the test answers each one; finally turns
            // this back on for the tests that follow.
            anfitrion.ResponderAlertasSolo = false;
            try
            {
                var segunda = Tarjetas(formas).Single(t => !t.EsPorDefecto);
                TocarTarjeta(formas, segunda);
                // Tapping a non-default card raises two alerts in turn; answering both with true
                // must make it the default.
                anfitrion.Responder(anfitrion.EsperarAlerta(), true);
                anfitrion.Responder(anfitrion.EsperarAlerta(), true);
                Assert.True(anfitrion.EsperarHasta(() => Tarjetas(formas).Single(t => t.EsPorDefecto) == segunda));

                // After the swap, the card that was the default is the only non-default one.
                var primera = Tarjetas(formas).Single(t => !t.EsPorDefecto);
                anfitrion.Ejecutar(() =>
                {
                    var lista = anfitrion.Buscar<ListView>(formas);
                    var celda = (ViewCell)lista.TemplatedItems[Tarjetas(formas).ToList().IndexOf(primera)];
                    // The delete icon is found in that card's cell by its image file.
                    Tocar(Interfaz.Descendientes(celda.View).OfType<Image>().Single(i => (i.Source as FileImageSource)?.File == "icon_eliminar.png"));
                });
                // One confirmation deletes the card, leaving a single card.
                anfitrion.Responder(anfitrion.EsperarAlerta(), true);
                Assert.True(anfitrion.EsperarHasta(() => Tarjetas(formas).Length == 1));
            }
            finally
            {
                anfitrion.ResponderAlertasSolo = true;
            }

            pagos = AbrirDesdePerfil<PagosPage>(telefono, "Pagos");
            anfitrion.Tocar(pagos, "Formas de pago");
            formas = anfitrion.EsperarPagina<FormasPagoPage>();
            // After signing in again the remaining card is the default and ends in 4444, the one
            // added by this test.
            Assert.True(anfitrion.EsperarHasta(() => Tarjetas(formas).Length == 1 && Tarjetas(formas)[0].EsPorDefecto && Tarjetas(formas)[0].Digitos == "4444"));
        }

        [Fact]
        public void AgregarFormaDePagoTokenizaLaTarjetaYLaDejaPorDefecto()
        {
            var telefono = fixture.ClienteVigente();
            var pagos = AbrirDesdePerfil<PagosPage>(telefono, "Pagos");
            anfitrion.Tocar(pagos, "Formas de pago");
            var formas = anfitrion.EsperarPagina<FormasPagoPage>();
            anfitrion.Pulsar(formas, "AGREGAR FORMA DE PAGO");
            var agregar = anfitrion.EsperarPagina<AgregarFormaPagoPage>();
            // Entries are filled by position, so reordering the page's fields would change which
            // value goes where.
            var entradas = anfitrion.Ejecutar(() => Interfaz.Descendientes(agregar).OfType<Entry>().ToArray());
            anfitrion.Escribir(entradas[0], "Ana Prueba");
            anfitrion.Escribir(entradas[1], "55555555");
            anfitrion.Escribir(entradas[2], "12");
            anfitrion.Escribir(entradas[3], "30");
            anfitrion.Escribir(entradas[4], "123");
            // With the 8-digit number typed, AGREGAR must stay disabled.
            Assert.False(anfitrion.Habilitado(agregar, "AGREGAR"));

            // A 16-digit number enables AGREGAR, but tokenizing fails and the error text is
            // appended to ErrorOpenpay.
            anfitrion.Escribir(entradas[1], "5555555555554440");
            var alertas = anfitrion.Alertas.Length;
            anfitrion.Pulsar(agregar, "AGREGAR");
            Assert.True(anfitrion.EsperarHasta(() => anfitrion.Alertas.Skip(alertas).Any(a => a.Message == AppResources.ErrorOpenpay + " The card number verification digit is invalid")));

            // A number that tokenizes adds the card, returns to FormasPagoPage and makes the new
            // card, ending 4444, the default among 2.
            anfitrion.Escribir(entradas[1], "5555555555554444");
            alertas = anfitrion.Alertas.Length;
            anfitrion.Pulsar(agregar, "AGREGAR");
            anfitrion.EsperarMensaje(alertas, AppResources.TarjetaAgregada);
            formas = anfitrion.EsperarPagina<FormasPagoPage>();
            Assert.True(anfitrion.EsperarHasta(() => Tarjetas(formas).Length == 2 && Tarjetas(formas).Single(t => t.EsPorDefecto).Digitos == "4444"));
        }

        [Fact]
        public void TerminosYAvisoDePrivacidadSeLeenDelServidor()
        {
            var telefono = fixture.ClienteVigente();
            var terminos = AbrirDesdePerfil<TerminosYCondicionesPage>(telefono, "Términos y condiciones");
            // The terms text must match the current terms held in server state.
            Assert.True(HayTexto(terminos, fixture.Estado.TerminosActuales.DescripcionTerminos));
            anfitrion.Atras();
            var perfil = anfitrion.EsperarPagina<ProtecionWEPIDPage>();
            anfitrion.Tocar(perfil, "Política y Aviso de Privacidad");
            var aviso = anfitrion.EsperarPagina<PoliticasDePrivacidadPage>();
            // The privacy notice must likewise match the current notice in server state.
            Assert.True(HayTexto(aviso, fixture.Estado.AvisoActual.DescripcionAviso));
        }
    }
}
