using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using BradeLio.Cliente.Controls;
using BradeLio.Cliente.Helpers;
using BradeLio.Cliente.Helpers.Configuracion;
using BradeLio.Cliente.Models.Enumerators;
using BradeLio.Cliente.Models.Objetos;
using BradeLio.Cliente.Resources;
using BradeLio.Cliente.Services.Clientes;
using BradeLio.Cliente.Services.CuentasCorreo;
using BradeLio.Cliente.Services.ReporteCredito;
using BradeLio.Cliente.ViewModels;
using BradeLio.Cliente.Views;
using BradeLio.Host;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using Xunit;

namespace BradeLio.Cliente.Tests
{
    /// <summary>
    /// Alerts and notifications, monitoring, incident reports, the credit report and claims, for a client whose plan
    /// is in force.
    /// </summary>
    [Collection("App")]
    public class AlertasReporteSiniestrosTests
    {
        /// <summary>
        /// Address that MonitorearCorreoFiltrado registers for monitoring; the monitoring detail
        /// test expects it to be listed with its breach names and domain.
        /// </summary>
        const string CorreoFiltrado = "ana.filtrada@correo.mx";
        readonly AnfitrionFixture fixture;
        readonly Anfitrion anfitrion;
        /// <summary>
        /// Set only by ClienteConDomicilio and read only by the cyber-alert detail test to find the
        /// server user. xUnit builds a new instance for each test, so it never carries over from
        /// another test.
        /// </summary>
        string telefonoActual;

        /// <summary>
        /// The fixture comes from the "App" collection, so its host and server state are shared by
        /// all tests in that collection; the host is kept in a field because nearly every step uses
        /// it.
        /// </summary>
        public AlertasReporteSiniestrosTests(AnfitrionFixture fixture)
        {
            this.fixture = fixture;
            anfitrion = fixture.Anfitrion;
        }

        /// <summary>
        /// A client without an address first gets an incomplete-data view on the alerts page, whose
        /// first row leads to DomicilioPage. Once the address is set on the server, reopening the
        /// page lists alerts. Deleting the single notification asks for confirmation, then reports
        /// the deletion.
        /// </summary>
        [Fact]
        public void AlertasPidenDomicilioYMuestranAlertasYNotificacionesQueSeBorran()
        {
            string telefono = fixture.ClienteVigente();
            fixture.IniciarSesion(telefono);
            var pagina = Menu<ConsultaNotificacionesGeneralesPage>("Alertas y notificaciones");
            Assert.True(anfitrion.EsperarHasta(() => anfitrion.Visible(Buscar<Label>(pagina, l => l.Text == "Domicilio"))));
            TocarFila(Buscar<ListView>(Buscar<DatosIncompletosView>(pagina)), 0);
            Assert.NotNull(anfitrion.EsperarPagina<DomicilioPage>());

            // The address is completed on the server after sign-in, so the page must be opened
            // again through Menu to load it; Menu requires a new page instance.
            CompletarDomicilio(telefono);
            pagina = Menu<ConsultaNotificacionesGeneralesPage>("Alertas y notificaciones");
            var alertas = Buscar<ListView>(pagina, l => l.ItemsSource is CustomCollection<AlertaCreditoDTO>);
            Assert.True(anfitrion.EsperarHasta(() => anfitrion.Visible(alertas) && Filas<AlertaCreditoDTO>(alertas).Any()));
            Assert.Contains(Filas<AlertaCreditoDTO>(alertas), a => a.GuidTipoAlertasCredito == TipoAlertas.CiberAlarmaAlertas);

            anfitrion.Tocar(pagina, "NOTIFICACIONES");
            var notificaciones = Buscar<ListView>(pagina, l => l.ItemsSource is CustomCollection<NotificacionGeneralDTO>);
            Assert.True(anfitrion.EsperarHasta(() => anfitrion.Visible(notificaciones) && Filas<NotificacionGeneralDTO>(notificaciones).Any()));
            // Single fails if the client has any other notification than the one this scenario
            // expects.
            var notificacion = Filas<NotificacionGeneralDTO>(notificaciones).Single();
            // Turned off so the test can read and answer the confirmation and the follow-up
            // message itself; the finally puts it back even when an assertion fails, since the
            // host is shared with later tests.
            anfitrion.ResponderAlertasSolo = false;
            try
            {
                anfitrion.Ejecutar(() =>
                {
                    // The trash icon is taken as the first view inside the first row that has any
                    // gesture recognizer, and its first recognizer is tapped directly.
                    var papelera = Interfaz.Descendientes(((ViewCell)notificaciones.TemplatedItems[0]).View).OfType<View>().First(v => v.GestureRecognizers.Any());
                    ((TapGestureRecognizer)papelera.GestureRecognizers[0]).SendTapped(papelera);
                });
                var pregunta = anfitrion.EsperarAlerta();
                Assert.Equal(AppResources.ConfirmacionEliminarNotificacion, pregunta.Message);
                anfitrion.Responder(pregunta, true);
                // Waits for the deletion notice to become the last alert before answering it, so
                // the first Responder cannot hit the wrong dialog.
                Assert.True(anfitrion.EsperarHasta(() => anfitrion.Alertas.Last().Message == AppResources.NotificacionEliminada));
                anfitrion.Responder(anfitrion.Alertas.Last(), true);
            }
            finally
            {
                anfitrion.ResponderAlertasSolo = true;
            }
            Assert.Empty(Filas<NotificacionGeneralDTO>(notificaciones));
            // Checks the server too, by the notification's Guid, so a row removed only on screen
            // would fail.
            Assert.DoesNotContain(fixture.Estado.UsuarioPorTelefono(telefono).Notificaciones, n => n.GuidClienteNotificacion == notificacion.GuidClienteNotificacion);
        }

        /// <summary>
        /// Starts from the three alerts of ClienteConAlertas. Selecting the "Correo comprometido"
        /// type leaves the two e-mail alerts. Then a type from another group is added, and then
        /// pull to refresh is used.
        /// </summary>
        [Fact]
        public void FiltrosDeAlertasPorProveedorYTipoSeLimpianAlActualizar()
        {
            var pagina = ClienteConAlertas(out var alertas);
            int todas = Filas<AlertaCreditoDTO>(alertas).Count;
            anfitrion.Ejecutar(() => pagina.ToolbarItems[0].Command.Execute(null));
            // The filter list is the one grouped ListView on the page; it is searched again here
            // because it appears only after the toolbar command runs.
            var filtros = Buscar<ListView>(pagina, l => l.IsGroupingEnabled);
            Assert.True(anfitrion.EsperarHasta(() => anfitrion.Visible(filtros) && ((IEnumerable<ListaFiltros>)filtros.ItemsSource).Count() > 2));
            // The group list is copied once; the check after the refresh reads Seleccionado on
            // these same option objects.
            var grupos = anfitrion.Ejecutar(() => ((IEnumerable<ListaFiltros>)filtros.ItemsSource).ToList());
            int grupoCorreo = grupos.FindIndex(g => g.Any(o => o.Descripcion == "Correo comprometido"));
            int grupoCredito = grupos.FindIndex(g => g.Any(o => o.Descripcion == "Consulta a tu historial"));
            // Both indexes must be above zero, so neither type is in the first group, and they
            // must differ, so the OR across groups is really tested.
            Assert.True(grupoCorreo > 0 && grupoCredito > 0 && grupoCorreo != grupoCredito);

            TocarOpcion(filtros, grupos, grupoCorreo, "Correo comprometido");
            anfitrion.Pulsar(pagina, "APLICAR");
            Assert.Equal(2, Filas<AlertaCreditoDTO>(alertas).Count);
            Assert.All(Filas<AlertaCreditoDTO>(alertas), a => Assert.Equal(TipoAlertas.CiberAlarmaCorreo, a.GuidTipoAlertasCredito));

            // A type of another provider's group (no such alert yet) keeps them: the selections combine with OR.
            anfitrion.Ejecutar(() => pagina.ToolbarItems[0].Command.Execute(null));
            TocarOpcion(filtros, grupos, grupoCredito, "Consulta a tu historial");
            anfitrion.Pulsar(pagina, "APLICAR");
            Assert.Equal(2, Filas<AlertaCreditoDTO>(alertas).Count);

            // Pull to refresh clears every selection, whatever its group: applying again shows all.
            anfitrion.Ejecutar(() => alertas.BeginRefresh());
            // Waits both for the refresh to end and for the full count, since the rows may reload
            // after IsRefreshing turns false.
            Assert.True(anfitrion.EsperarHasta(() => !alertas.IsRefreshing && Filas<AlertaCreditoDTO>(alertas).Count == todas));
            Assert.DoesNotContain(grupos.SelectMany(g => g), o => anfitrion.Ejecutar(() => o.Seleccionado));
            anfitrion.Ejecutar(() => pagina.ToolbarItems[0].Command.Execute(null));
            anfitrion.Pulsar(pagina, "APLICAR");
            Assert.Equal(todas, Filas<AlertaCreditoDTO>(alertas).Count);
        }

        [Fact]
        public void SinTiposDeAlertaActualizarYAplicarFiltrosSiguenMostrandoLasAlertas()
        {
            // RutaCaida is set to ObtenerTipoAlertas before the client is created, so the whole
            // scenario runs with it; the finally clears it because the fixture is shared.
            fixture.RutaCaida = "ObtenerTipoAlertas";
            try
            {
                // The error count is read before the page loads, so an error raised during
                // loading, refreshing or applying filters would change it.
                int errores = anfitrion.Ejecutar(() => BuclePrincipal.Errores.Count);
                var pagina = ClienteConAlertas(out var alertas);

                anfitrion.Ejecutar(() => alertas.BeginRefresh());
                // Three is the count ClienteConAlertas waits for, so refreshing and applying must
                // neither drop nor duplicate rows.
                Assert.True(anfitrion.EsperarHasta(() => !alertas.IsRefreshing && Filas<AlertaCreditoDTO>(alertas).Count == 3));
                anfitrion.Ejecutar(() => pagina.ToolbarItems[0].Command.Execute(null));
                anfitrion.Pulsar(pagina, "APLICAR");
                Assert.Equal(3, Filas<AlertaCreditoDTO>(alertas).Count);
                Assert.Equal(errores, anfitrion.Ejecutar(() => BuclePrincipal.Errores.Count));
            }
            finally
            {
                fixture.RutaCaida = null;
            }
        }

        /// <summary>
        /// The CiberAlarmaAlertas row is expected to show the first mass alert's solution and
        /// description. Opening it marks the server alert read. Asking for assistance files a claim
        /// whose name is the prefilled reason, and afterwards the alert shows the report date
        /// instead of the button.
        /// </summary>
        [Fact]
        public void DetalleDeCiberAlertaSeLeeYSeReportaComoSiniestro()
        {
            var pagina = ClienteConAlertas(out var alertas);
            // Relies on telefonoActual, which ClienteConAlertas set through ClienteConDomicilio.
            var usuario = fixture.Estado.UsuarioPorTelefono(telefonoActual);
            var masiva = fixture.Estado.AlertasMasivas[0];
            TocarFila(alertas, Filas<AlertaCreditoDTO>(alertas).FindIndex(a => a.GuidTipoAlertasCredito == TipoAlertas.CiberAlarmaAlertas));
            var detalle = anfitrion.EsperarPagina<DetalleAlertaPage>();
            Assert.True(anfitrion.EsperarHasta(() => anfitrion.Visible(Buscar<Label>(detalle, l => l.Text == "Solución: " + masiva.Solucion))));
            Assert.True(anfitrion.Visible(Buscar<Label>(detalle, l => l.Text == masiva.Descripcion)));
            Assert.True(usuario.Alertas.Single(a => a.GuidAlertaMasiva == masiva.GuidNotificacionMasiva).EsLeido);

            anfitrion.Pulsar(detalle, "SOLICITAR ASISTENCIA");
            var reporte = anfitrion.EsperarPagina<ReportarIncidentePage>();
            // The two editors are told apart by MaxLength: 150 for the prefilled reason, 5000 for
            // the description.
            Assert.Equal("Unknown de alerta de ciberseguridad", Buscar<Editor>(reporte, e => e.MaxLength == 150).Text);
            var descripcion = Buscar<Editor>(reporte, e => e.MaxLength == 5000);
            anfitrion.Ejecutar(() => descripcion.Text = "Corto");
            Assert.False(anfitrion.Habilitado(reporte, "ENVIAR"));
            anfitrion.Ejecutar(() => descripcion.Text = "Recibí un SMS de mi banco que me pedía mis datos.");
            // Counted before the tap, so the wait looks for the sent message among the alerts that
            // appear after it.
            int avisos = anfitrion.Alertas.Length;
            anfitrion.Pulsar(reporte, "ENVIAR");
            anfitrion.EsperarMensaje(avisos, AppResources.MensajeReporteEnviado);
            Assert.True(anfitrion.EsperarHasta(() => anfitrion.PaginaActual == pagina));
            var siniestro = usuario.Siniestros.Single();
            // The server takes the claim's name from MotivoInconformidad, so this checks that the
            // app sends the prefilled reason in that field.
            Assert.Equal("Unknown de alerta de ciberseguridad", siniestro.NombreSiniestro);

            // The list reloads: the alert now tells when it was reported, with no report button.
            Assert.True(anfitrion.EsperarHasta(() => Filas<AlertaCreditoDTO>(alertas).Any(a => a.EsReportado)));
            // The reported alert is found by EsReportado rather than by type, because the list has
            // reloaded and its order is not assumed.
            TocarFila(alertas, Filas<AlertaCreditoDTO>(alertas).FindIndex(a => a.EsReportado));
            detalle = anfitrion.EsperarPagina<DetalleAlertaPage>();
            // The date is formatted as dd/MM/yyyy from today, which matches because the server
            // stamps FechaReportado when the claim is created.
            Assert.True(anfitrion.EsperarHasta(() => anfitrion.Visible(Buscar<Label>(detalle, l => l.Text == $"Esta alerta recibió un reporte el {DateTime.Today:dd/MM/yyyy}"))));
            Assert.False(anfitrion.Visible(Buscar<Button>(detalle, b => b.Text == "SOLICITAR ASISTENCIA")));
        }

        /// <summary>
        /// The e-mail alert opens the monitoring detail, which loads asynchronously; the account
        /// view for CorreoFiltrado must show both breach names and the domain, and assistance can
        /// be requested from it.
        /// </summary>
        [Fact]
        public void DetalleDeMonitoreoListaLasFiltracionesDelCorreo()
        {
            var pagina = ClienteConAlertas(out var alertas);
            TocarFila(alertas, Filas<AlertaCreditoDTO>(alertas).FindIndex(a => a.GuidTipoAlertasCredito == TipoAlertas.CiberAlarmaCorreo));
            var detalle = anfitrion.EsperarPagina<DetalleMonitoreoPage>();
            Assert.True(anfitrion.EsperarHasta(() => Buscar<CuentaVerificadaView>(detalle, c => Muestra(c, CorreoFiltrado)) != null));
            var cuenta = Buscar<CuentaVerificadaView>(detalle, c => Muestra(c, CorreoFiltrado));
            Assert.True(Muestra(cuenta, "TiendaEnLinea MX") && Muestra(cuenta, "ForoViajes") && Muestra(cuenta, "tiendaenlinea.mx"));
            anfitrion.Pulsar(detalle, "SOLICITAR ASISTENCIA");
            Assert.NotNull(anfitrion.EsperarPagina<ReportarIncidentePage>());
        }

        /// <summary>
        /// Needs a plan that includes the credit report and an operation key. A wrong key is
        /// refused and creates no report on the server. The right key creates exactly one report,
        /// whose chart URL carries the report's Guid and is loaded with the session token.
        /// </summary>
        [Fact]
        public void ReporteDeCreditoSeGeneraConLaClaveDeOperacionYMuestraSuGrafica()
        {
            string telefono = ClienteConDomicilio(true);
            CrearClaveOperacion("1234");
            var pagina = Menu<ReporteCreditoPage>("Reporte de crédito");
            // Before any report exists, the page shows the not-generated line with today's date.
            Assert.True(anfitrion.EsperarHasta(() => Buscar<Label>(pagina, l => l.Text == "Fecha no generada: " + DateTime.Today.ToString("dd/MM/yyyy")) != null));
            anfitrion.Tocar(pagina, "Generar Nuevo Reporte");
            anfitrion.Pulsar(pagina, "GENERAR REPORTE DE CREDITO");
            // The NIP entry is the only Entry with MaxLength 4.
            var nip = Buscar<Entry>(pagina, e => e.MaxLength == 4);
            anfitrion.Escribir(nip, "9999");
            int avisos = anfitrion.Alertas.Length;
            anfitrion.Pulsar(pagina, "CONFIRMAR");
            anfitrion.EsperarMensaje(avisos, "La clave de operación es incorrecta.");
            // Read straight from the server, so a report created despite the error message would
            // fail here.
            Assert.Empty(fixture.Estado.UsuarioPorTelefono(telefono).Reportes);

            anfitrion.Escribir(nip, "1234");
            avisos = anfitrion.Alertas.Length;
            anfitrion.Pulsar(pagina, "CONFIRMAR");
            anfitrion.EsperarMensaje(avisos, AppResources.MensajeReporteGenerado);
            var reporte = fixture.Estado.UsuarioPorTelefono(telefono).Reportes.Single().Reporte;
            var grafica = Buscar<PersonalizadoWebView>(pagina);
            // The chart view is looked up again on each try because it may not exist yet when the
            // report message appears; the value found before the wait is only a starting value.
            Assert.True(anfitrion.EsperarHasta(() => (grafica = Buscar<PersonalizadoWebView>(pagina)) != null && ((UrlWebViewSource)grafica.Source).Url.Contains(reporte.GuidConsultaReporteCredito.ToString())));
            Assert.StartsWith(Configuracion.Config.UrlAdmin, anfitrion.Ejecutar(() => ((UrlWebViewSource)grafica.Source).Url));
            // The screen renders the chart, which loads it again with the session's token.
            var web = anfitrion.Ejecutar(() => ((WebViewRenderer)Pantalla.Renderer(grafica)).Control);
            // The content and headers belong to the rendered control, so the page must be on
            // screen; the score must appear as a whole text node.
            Assert.True(anfitrion.EsperarHasta(() => web.Contenido?.Contains($">{reporte.Score}<") == true));
            Assert.Equal(anfitrion.Ejecutar(() => Settings.Token), web.Headers["Authorization"]);

            // The score explainers open from the options.
            TocarFila(Buscar<ListView>(pagina, l => l.ItemsSource is List<OpcionMenuDTO>), 3);
            Assert.NotNull(Buscar<Label>(anfitrion.EsperarPagina<QueEsScorePage>(), l => l.Text == "751 a 850 puntos"));
            anfitrion.Atras();
            TocarFila(Buscar<ListView>(anfitrion.EsperarPagina<ReporteCreditoPage>(), l => l.ItemsSource is List<OpcionMenuDTO>), 2);
            Assert.NotNull(Buscar<Label>(anfitrion.EsperarPagina<DetalleScorePage>(), l => l.Text == AppResources.DetalleScorePuntoUno));
        }

        /// <summary>
        /// The report is requested through the service before the page opens, so the page starts
        /// with ReporteGenerado. Row 1 opens the history, whose score card leads to the report
        /// detail with 8 sections. Each section is opened by its Id and checked for one known text,
        /// with Atras between them.
        /// </summary>
        [Fact]
        public void HistoricoAbreElDetalleDelReporteConTodasSusSecciones()
        {
            string telefono = ClienteConDomicilio(true);
            CrearClaveOperacion("4321");
            SolicitarReporte("4321");
            var pagina = Menu<ReporteCreditoPage>("Reporte de crédito");
            var opciones = Buscar<ListView>(pagina, l => l.ItemsSource is List<OpcionMenuDTO>);
            Assert.True(anfitrion.EsperarHasta(() => ((ReporteCreditoViewModel)pagina.BindingContext).ReporteGenerado));
            TocarFila(opciones, 1);
            var historico = anfitrion.EsperarPagina<ConsultaHistoricoReportesPage>();
            Assert.True(anfitrion.EsperarHasta(() => Buscar<ScoreView>(historico) != null));
            var generado = fixture.Estado.UsuarioPorTelefono(telefono).Reportes.Single().Reporte;
            Assert.True(anfitrion.EsperarHasta(() => Buscar<Label>(historico, l => l.Text == $"Score {generado.Score}") != null));
            Assert.NotNull(Buscar<Label>(historico, l => l.Text == $"Folio RCE {generado.FolioConsultaRCE}"));
            Assert.NotNull(Buscar<Label>(historico, l => l.Text == $"Solicitado por: {generado.FechaReporte:dd-MM-yyyy}"));
            anfitrion.Ejecutar(() =>
            {
                var tarjeta = Buscar<ScoreView>(historico);
                ((TapGestureRecognizer)tarjeta.GestureRecognizers[0]).SendTapped(tarjeta);
            });
            var detalle = anfitrion.EsperarPagina<DetalleReportePage>();
            var secciones = Buscar<ListView>(detalle, l => l.ItemsSource is CustomCollection<OpcionMenuDTO>);
            // The count is waited for because the sections load after the page appears; every
            // later section lookup depends on all 8 being present.
            Assert.True(anfitrion.EsperarHasta(() => Filas<OpcionMenuDTO>(secciones).Count == 8));

            // Section 1 shows the car loan but not the card, then the per-account tab lists rows
            // whose first opens the account detail. Two Atras are needed: one leaves the account
            // detail and one leaves the section.
            var cuentas = Seccion<DetalleReporteSaludPage>(detalle, secciones, 1);
            Assert.True(Muestra(cuentas, "Crédito automotriz") && !Muestra(cuentas, "Tarjeta de crédito"));
            anfitrion.Tocar(cuentas, "POR CUENTA");
            TocarFila(Buscar<ListView>(cuentas, l => l.IsVisible), 0);
            // The second argument of Assert.True is only the failure message, naming the text that
            // was looked for.
            Assert.True(Muestra(anfitrion.EsperarPagina<VerDetalleCuentasPage>(), "FINANCIERA AUTOMOTRIZ DEL SUR"), "Crédito automotriz");
            anfitrion.Atras();
            anfitrion.Atras();
            Assert.True(Muestra(Seccion<DetalleReporteDatosGeneralesPage>(detalle, secciones, 2), "Prueba"), "Prueba");
            anfitrion.Atras();
            Assert.True(Muestra(Seccion<DetalleReporteDomiciliosPage>(detalle, secciones, 3), "Av. Reforma 100"), "Av. Reforma 100");
            anfitrion.Atras();
            Assert.True(Muestra(Seccion<DetalleReporteEmpleosPage>(detalle, secciones, 4), "SERVICIOS INTEGRALES DEL VALLE"), "SERVICIOS INTEGRALES DEL VALLE");
            anfitrion.Atras();
            Assert.True(Muestra(Seccion<DetalleReporteResumenPage>(detalle, secciones, 5), "Crédito en tienda departamental"), "TIENDA DEPARTAMENTAL CENTRO");
            anfitrion.Atras();
            // Open accounts: 8,200 + 96,000 owed, 4,500 of it late; the largest approved amount is 180,000.
            var indicadores = Seccion<DetalleReporteIndicadoresPage>(detalle, secciones, 6);
            // 8,200 + 96,000 = 104,200 owed; 4,500 / 104,200 ≈ 4.32% late and the other 95.68%
            // current, shown in two donut charts.
            Assert.Equal(2, Interfaz.Descendientes(indicadores).OfType<Microcharts.Forms.ChartView>().Count(c => c.Chart is Microcharts.DonutChart));
            Assert.True(Muestra(indicadores, "95.68%") && Muestra(indicadores, "4.32%") && Muestra(indicadores, "15/03/19") && Muestra(indicadores, "180,000.00"));
            anfitrion.Atras();
            var detalleCuentas = Seccion<DetalleReporteDetalleCuentasPage>(detalle, secciones, 7);
            TocarFila(Buscar<ListView>(detalleCuentas), 0);
            Assert.True(Muestra(anfitrion.EsperarPagina<VerDetalleCuentasPage>(), "BANCO DEL NORTE"), "BANCO DEL NORTE");
            anfitrion.Atras();
            anfitrion.Atras();
            Assert.True(Muestra(Seccion<DetalleReporteConsultasRealizadasPage>(detalle, secciones, 8), "BRADELIO"), "BRADELIO");
        }

        /// <summary>
        /// Row 0 opens the report detail directly. REPORTAR prefills the credit-report reason, and
        /// after sending, the page goes back and hides the button. The server claim is of the
        /// credit-report kind, which the server sets for any claim not filed on an alert.
        /// </summary>
        [Fact]
        public void ReporteDeCreditoSeDisputaYQuedaReportado()
        {
            string telefono = ClienteConDomicilio(true);
            CrearClaveOperacion("2468");
            SolicitarReporte("2468");
            var pagina = Menu<ReporteCreditoPage>("Reporte de crédito");
            Assert.True(anfitrion.EsperarHasta(() => ((ReporteCreditoViewModel)pagina.BindingContext).ReporteGenerado));
            TocarFila(Buscar<ListView>(pagina, l => l.ItemsSource is List<OpcionMenuDTO>), 0);
            var detalle = anfitrion.EsperarPagina<DetalleReportePage>();
            anfitrion.Pulsar(detalle, "REPORTAR");
            var reporte = anfitrion.EsperarPagina<ReportarIncidentePage>();
            Assert.Equal(AppResources.MotivoIncidenciaReporte, Buscar<Editor>(reporte, e => e.MaxLength == 150).Text);
            anfitrion.Ejecutar(() => Buscar<Editor>(reporte, e => e.MaxLength == 5000).Text = "No reconozco la cuenta automotriz de mi reporte.");
            anfitrion.Pulsar(reporte, "ENVIAR");
            Assert.True(anfitrion.EsperarHasta(() => anfitrion.PaginaActual == detalle));
            Assert.True(anfitrion.EsperarHasta(() => !anfitrion.Visible(Buscar<Button>(detalle, b => b.Text == "REPORTAR"))));
            Assert.Equal("Reporte de crédito", fixture.Estado.UsuarioPorTelefono(telefono).Siniestros.Single().Tipo);
        }

        /// <summary>
        /// Two claims are filed on alerts and the first is closed, giving one open and one closed.
        /// The closed one shows the help desk reply and no RESPONDER button. A reply to the open
        /// one is sent with its blank lines removed. A reply sent after the claim closes is
        /// refused.
        /// </summary>
        [Fact]
        public void SiniestrosAbiertosYCerradosConComentariosYRespuesta()
        {
            string telefono = ClienteConDomicilio();
            var usuario = fixture.Estado.UsuarioPorTelefono(telefono);
            CrearSiniestros(usuario, 2);
            anfitrion.Tocar(Menu<InicioPage>("Inicio"), "Siniestros");
            var pagina = anfitrion.EsperarPagina<SiniestrosPage>();
            // The open and closed lists are told apart by being bound to the view model's two
            // collections.
            var vigentes = Buscar<ListView>(pagina, l => l.ItemsSource == ((SiniestrosViewModel)pagina.BindingContext).ListaSiniestrosVigentes);
            Assert.True(anfitrion.EsperarHasta(() => Filas<SiniestroDTO>(vigentes).Count == 1));
            anfitrion.Tocar(pagina, "CERRADOS");
            var cerrados = Buscar<ListView>(pagina, l => l.ItemsSource == ((SiniestrosViewModel)pagina.BindingContext).ListaSiniestrosCerrados);
            Assert.True(anfitrion.EsperarHasta(() => anfitrion.Visible(cerrados) && Filas<SiniestroDTO>(cerrados).Count == 1));
            AbrirSiniestro(cerrados);
            var detalle = anfitrion.EsperarPagina<DetalleSiniestroPage>();
            Assert.True(anfitrion.EsperarHasta(() => Muestra(detalle, "Revisamos tu caso y quedó resuelto.")));
            Assert.False(anfitrion.Visible(Buscar<Button>(detalle, b => b.Text == "RESPONDER")));
            anfitrion.Atras();

            anfitrion.Tocar(anfitrion.EsperarPagina<SiniestrosPage>(), "VIGENTES");
            AbrirSiniestro(vigentes);
            detalle = anfitrion.EsperarPagina<DetalleSiniestroPage>();
            Assert.True(anfitrion.EsperarHasta(() => anfitrion.Visible(Buscar<Button>(detalle, b => b.Text == "RESPONDER"))));
            Assert.True(Muestra(detalle, "Recibí un SMS de mi banco que me pedía mis datos."), "Recibí un SMS de mi banco que me pedía mis datos.");
            anfitrion.Pulsar(detalle, "RESPONDER");
            var respuesta = anfitrion.EsperarPagina<ResponderSiniestroPage>();
            var mensaje = Buscar<Editor>(respuesta);
            // A single character keeps ENVIAR disabled.
            anfitrion.Ejecutar(() => mensaje.Text = "x");
            Assert.False(anfitrion.Habilitado(respuesta, "ENVIAR"));
            anfitrion.Ejecutar(() => mensaje.Text = "Adjunto el folio.\n\n  \nGracias");
            anfitrion.Pulsar(respuesta, "ENVIAR");
            // The sent text has an empty line and a whitespace-only line; the detail shows it as
            // two lines, so blank lines are dropped before sending or display.
            Assert.True(anfitrion.EsperarHasta(() => anfitrion.PaginaActual == detalle && Muestra(detalle, "Adjunto el folio.\nGracias")));

            // Closed while the reply is being written: the reply is refused and the page goes back.
            anfitrion.Pulsar(detalle, "RESPONDER");
            respuesta = anfitrion.EsperarPagina<ResponderSiniestroPage>();
            // Like every direct edit of fixture.Estado in this class, the close is made under a
            // lock on it.
            lock (fixture.Estado)
            {
                usuario.Siniestros.First(s => s.EsVigente).Cerrar("Caso atendido.");
            }
            anfitrion.Ejecutar(() => Buscar<Editor>(respuesta).Text = "Una duda más.");
            int avisos = anfitrion.Alertas.Length;
            anfitrion.Pulsar(respuesta, "ENVIAR");
            anfitrion.EsperarMensaje(avisos, AppResources.SiniestroCerrado);
            Assert.True(anfitrion.EsperarHasta(() => anfitrion.PaginaActual == detalle));
            // The server refuses comments on closed claims, so the text must appear in no claim's
            // comments.
            Assert.DoesNotContain(usuario.Siniestros.SelectMany(s => s.Comentarios), c => c.Comentario == "Una duda más.");
        }

        /// <summary>
        /// A signed-in client with a complete address (set on the server) who monitors an e-mail found in a known breach,
        /// on the alerts tab with its alerts loaded.
        /// </summary>
        ConsultaNotificacionesGeneralesPage ClienteConAlertas(out ListView alertas)
        {
            // The address is set before sign-in, and the monitored e-mail is added after it
            // through the app's service. The wait also needs toolbar items, since the filter tests
            // run ToolbarItems[0].
            ClienteConDomicilio();
            MonitorearCorreoFiltrado();
            var pagina = Menu<ConsultaNotificacionesGeneralesPage>("Alertas y notificaciones");
            var lista = Buscar<ListView>(pagina, l => l.ItemsSource is CustomCollection<AlertaCreditoDTO>);
            Assert.True(anfitrion.EsperarHasta(() => anfitrion.Visible(lista) && Filas<AlertaCreditoDTO>(lista).Count == 3 && pagina.ToolbarItems.Any()));
            alertas = lista;
            return pagina;
        }

        /// <summary>
        /// A paid client with a complete address, signed in; with the credit report, on a plan that includes it (as
        /// after a paid plan change).
        /// </summary>
        string ClienteConDomicilio(bool conReporte = false)
        {
            // Records the phone so tests can find the server user later.
            string telefono = telefonoActual = fixture.ClienteVigente();
            CompletarDomicilio(telefono);
            if (conReporte)
            {
                lock (fixture.Estado)
                {
                    var usuario = fixture.Estado.UsuarioPorTelefono(telefono);
                    // Takes the first active plan whose modules include the credit report module,
                    // by its name, then activates the service with that plan and the existing
                    // activation type.
                    usuario.Cliente.GuidTipoPlan = fixture.Estado.Planes.First(p => p.Activo && p.Modulos.Contains(nameof(ModulosSistemasPlanes.GuidReporteCredito))).GuidTipoPlan;
                    usuario.Servicio.Activar(usuario.Cliente.GuidTipoPlan, usuario.Servicio.TipoActivacion);
                }
            }
            // Sign-in comes after the server edits, so the app starts with the address and plan
            // already in place.
            fixture.IniciarSesion(telefono);
            return telefono;
        }

        void CompletarDomicilio(string telefono)
        {
            lock (fixture.Estado)
            {
                // Fills the address fields the alerts page checks for the incomplete-data view.
                var cliente = fixture.Estado.UsuarioPorTelefono(telefono).Cliente;
                cliente.CalleNumero = "Av. Reforma 100";
                cliente.CodigoPostal = "06600";
                cliente.Estado = "MX-CMX";
                cliente.Ciudad = "Ciudad de México";
                cliente.Municipio = "Cuauhtémoc";
                cliente.Colonia = "Juárez";
            }
        }

        void CrearClaveOperacion(string clave)
        {
            anfitrion.Ejecutar(async () =>
            {
                // Runs through the app's own service, located through ServiceLocator, so it goes
                // through the same client code and session as the screens. Wait blocks the test
                // until it ends, and an assertion failing inside surfaces from Wait.
                var resultado = await CommonServiceLocator.ServiceLocator.Current.GetInstance<IClientesService>().EditarClaveOperacionAsync(new EditarClaveOperacionDTO { ClaveOperacion = clave }, CancellationToken.None);
                Assert.True(resultado.ProcesoExitoso, resultado.Mensaje);
            }).Wait();
        }

        void SolicitarReporte(string clave)
        {
            anfitrion.Ejecutar(async () =>
            {
                // Same as CrearClaveOperacion, and needs that key to exist first; success leaves
                // one report on the server.
                var resultado = await CommonServiceLocator.ServiceLocator.Current.GetInstance<IReporteCreditoService>().SolicitaReporteCreditoConNipAsync(new VerificaNipDTO { TextoConfirma = clave }, CancellationToken.None);
                Assert.True(resultado.ProcesoExitoso, resultado.Mensaje);
            }).Wait();
        }

        /// <summary>
        /// Claims filed on the client's first alerts as the app files them; the help desk closes the first one.
        /// </summary>
        void CrearSiniestros(Servidor.Usuario usuario, int cuantos)
        {
            // Monitoring the e-mail first is what gives the client alerts to file claims on.
            MonitorearCorreoFiltrado();
            anfitrion.Ejecutar(async () =>
            {
                var alertas = await CommonServiceLocator.ServiceLocator.Current.GetInstance<Services.Notificaciones.INotificacionesService>().ObtenerAlertasClienteAsync(Settings.GuidCliente, CancellationToken.None);
                // Takes the first cuantos alerts in the order the service returns them; fewer
                // alerts means fewer claims, with no error.
                foreach (var alerta in alertas.Take(cuantos))
                {
                    var resultado = await CommonServiceLocator.ServiceLocator.Current.GetInstance<Services.Siniestros.ISiniestrosService>().CrearSiniestroAsync(new ReporteSiniestroDTO { GuidMovimiento = alerta.GuidAlertaCredito, GuidCliente = Settings.GuidCliente, Tipo = TipoAlertaReporte.Alerta, MotivoInconformidad = "Alerta de ciberseguridad", Incidente = "Recibí un SMS de mi banco que me pedía mis datos." }, CancellationToken.None);
                    Assert.True(resultado.ProcesoExitoso, resultado.Mensaje);
                }
            }).Wait();
            lock (fixture.Estado)
            {
                // The server adds claims in filing order, so index 0 is the first claim filed;
                // closing it adds the help desk comment and marks it closed.
                usuario.Siniestros[0].Cerrar("Revisamos tu caso y quedó resuelto.");
            }
        }

        void MonitorearCorreoFiltrado()
        {
            anfitrion.Ejecutar(async () =>
            {
                var resultado = await CommonServiceLocator.ServiceLocator.Current.GetInstance<ICuentasCorreoService>().CrearEditarCuentaAsync(new CorreoElectronicoDTO { DireccionCorreo = CorreoFiltrado, Descripcion = "Correo personal", TipoCorreo = TiposCorreoElectronico.Adicional }, CancellationToken.None);
                Assert.True(resultado.ProcesoExitoso, resultado.Mensaje);
            }).Wait();
        }

        /// <summary>
        /// Taps the side-menu item and waits for the new root page of that type.
        /// </summary>
        T Menu<T>(string opcion) where T : Page
        {
            // The previous page is kept so the wait requires a new instance of T, even when the
            // same menu item is chosen again.
            var anterior = anfitrion.PaginaActual;
            anfitrion.Ejecutar(() =>
            {
                // The menu list is the first ListView found under the master page; the row index
                // comes from the option's name.
                var lista = Interfaz.Descendientes(App.MasterDetail.Master).OfType<ListView>().First();
                lista.NotifyRowTapped(((IEnumerable<OpcionMenuDTO>)lista.ItemsSource).ToList().FindIndex(o => o.Nombre == opcion), null);
            });
            // The failure message includes the current page and the last alert text, so a
            // navigation error shown to the user appears in the test output.
            Assert.True(anfitrion.EsperarHasta(() => anfitrion.PaginaActual is T && anfitrion.PaginaActual != anterior), $"{opcion}: {anfitrion.PaginaActual} {anfitrion.Alertas.LastOrDefault()?.Message}");
            return (T)anfitrion.PaginaActual;
        }

        T Seccion<T>(DetalleReportePage detalle, ListView secciones, int id) where T : Page
        {
            // Makes sure the previous section page was closed and the same detail page is current
            // before its list is tapped.
            Assert.Same(detalle, anfitrion.EsperarPagina<DetalleReportePage>());
            // Looks the row up by Id, not position, so section order on screen does not matter.
            TocarFila(secciones, Filas<OpcionMenuDTO>(secciones).FindIndex(o => o.Id == id));
            var pagina = anfitrion.EsperarPagina<T>();
            Assert.NotNull(pagina);
            return pagina;
        }

        void AbrirSiniestro(ListView lista)
        {
            anfitrion.Ejecutar(() =>
            {
                // Always opens the first row of the list. The tap goes to the first view inside
                // its SiniestroView that has a TapGestureRecognizer.
                var vista = Interfaz.Descendientes(((ViewCell)lista.TemplatedItems[0]).View).OfType<SiniestroView>().First();
                var tocable = Interfaz.Descendientes(vista).OfType<View>().First(v => v.GestureRecognizers.OfType<TapGestureRecognizer>().Any());
                tocable.GestureRecognizers.OfType<TapGestureRecognizer>().First().SendTapped(tocable);
            });
        }

        void TocarFila(ListView lista, int indice)
        {
            // FindIndex gives -1 when nothing matches, so a missing row fails here rather than
            // being passed to NotifyRowTapped.
            Assert.True(indice >= 0);
            anfitrion.Ejecutar(() => lista.NotifyRowTapped(indice, null));
        }

        void TocarOpcion(ListView filtros, List<ListaFiltros> grupos, int grupo, string descripcion)
        {
            // Grouped lists take a group index and an index inside that group.
            anfitrion.Ejecutar(() => filtros.NotifyRowTapped(grupo, grupos[grupo].ToList().FindIndex(o => o.Descripcion == descripcion), null));
        }

        List<T> Filas<T>(ListView lista)
        {
            // Returns a copied list, so later changes to the list are not seen; callers read it
            // again to observe updates.
            return anfitrion.Ejecutar(() => ((IEnumerable)lista.ItemsSource).Cast<T>().ToList());
        }

        T Buscar<T>(Element raiz, Func<T, bool> condicion = null) where T : Element
        {
            return anfitrion.Ejecutar(() => Todo(raiz).OfType<T>().FirstOrDefault(e => condicion == null || condicion(e)));
        }

        /// <summary>
        /// The element, its logical children and the cells of its lists.
        /// </summary>
        static IEnumerable<Element> Todo(Element raiz)
        {
            // The walk is depth first and yields each element before its children.
            yield return raiz;
            // Logical children are copied to a list before recursing.
            var hijos = ((IElementController)raiz).LogicalChildren.ToList();
            // Rows of non-grouped lists with items are added as their ViewCell views. Grouped
            // lists contribute only their logical children, so filter options are reached through
            // ItemsSource instead.
            if (raiz is ListView lista && !lista.IsGroupingEnabled && lista.ItemsSource != null)
            {
                hijos.AddRange(Enumerable.Range(0, lista.TemplatedItems.Count).Select(i => lista.TemplatedItems[i]).OfType<ViewCell>().Select(c => c.View));
            }
            foreach (var hijo in hijos.Where(h => h != null))
            {
                foreach (var elemento in Todo(hijo))
                {
                    yield return elemento;
                }
            }
        }

        /// <summary>
        /// The texts of the visible labels under the element.
        /// </summary>
        List<string> Textos(Element raiz)
        {
            // Formatted text is preferred over Text, and hidden labels are skipped so texts of
            // collapsed sections do not count.
            return anfitrion.Ejecutar(() => Todo(raiz).OfType<Label>().Where(l => anfitrion.Visible(l)).Select(l => l.FormattedText?.ToString() ?? l.Text).Where(t => t != null).ToList());
        }

        bool Muestra(Element raiz, string texto)
        {
            // Substring match: "Prueba" matches any visible label that contains it.
            return Textos(raiz).Any(t => t.Contains(texto));
        }

    }
}
