/*
 * Drives the running Android app through the shared Anfitrion host to check behaviour handled by
 * the Android head: the back key, card scanning, the toolbar logo, push alerts, the Openpay
 * session, renderers and encryption. Each step that touches views or pages runs on the UI thread
 * through Ejecutar. Navigation and rendering finish later, so each step then polls with
 * EsperarHasta or EsperarPagina. PonerRaiz installs a known root page first, so a test does not
 * depend on where the previous one left the app. Back-key tests read Activity.TareaEnSegundoPlano
 * to see whether the activity was sent to the background, and Reanudar brings it back before the
 * next check.
 */
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.Views;
using Android.Widget;
using BradeLio.Cliente.Droid;
using BradeLio.Cliente.Resources;
using BradeLio.Cliente.ViewModels;
using BradeLio.Cliente.Views;
using BradeLio.Host;
using Card.IO;
using Plugin.FirebasePushNotification;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Platform.Android;
using Xunit;

namespace BradeLio.Cliente.Tests
{
    /// <summary>
    /// The Android head's jobs: back key, card scan, toolbar logo, push alerts, Openpay session.
    /// </summary>
    [Collection("App")]
    public class AndroidHeadTests
    {
        /// <summary>
        /// The one host built by the "App" collection fixture, so app state such as the detail
        /// stack carries from one test to the next.
        /// </summary>
        readonly Anfitrion anfitrion;

        public AndroidHeadTests(AnfitrionFixture fixture)
        {
            anfitrion = fixture.Anfitrion;
        }

        /// <summary>
        /// Makes the page the menu's root, as a menu item does, and waits for it on screen.
        /// </summary>
        T PonerRaiz<T>(T pagina) where T : Page
        {
            anfitrion.Ejecutar(() =>
            {
                // Closes the side menu before the root is replaced, leaving the screen as a menu
                // tap would.
                App.MasterDetail.IsPresented = false;
                // The returned task is not awaited; the caller polls Pantalla.Arriba until the
                // page is on top.
                App.EstablecerPaginaRaizAsync(pagina);
            });
            Assert.True(anfitrion.EsperarHasta(() => Pantalla.Arriba == pagina));
            return pagina;
        }

        /// <summary>
        /// Finds the logo inside the toolbar; it reads Android views, so it runs on the UI thread.
        /// </summary>
        ImageView Logo() => anfitrion.Ejecutar(() => anfitrion.Actividad.FindViewById<Android.Support.V7.Widget.Toolbar>(Resource.Id.toolbar).FindViewById<ImageView>(Resource.Id.imageIxvanixIcon));

        [Fact]
        public void AtrasEnUnaRaizListadaMandaLaAppAlFondo()
        {
            // SliderPage is a root on which Back sends the app to the background instead of
            // navigating.
            PonerRaiz(anfitrion.Ejecutar(() => new SliderPage()));
            anfitrion.Atras();
            Assert.True(Activity.TareaEnSegundoPlano);
            anfitrion.Reanudar();
            // After resuming, the same page is still on top, so backgrounding did not reset
            // navigation.
            Assert.IsType<SliderPage>(anfitrion.PaginaActual);
        }

        [Fact]
        public void AtrasEnOtraRaizLlevaAInicioYSoloAhiSeVeElLogo()
        {
            PonerRaiz(anfitrion.Ejecutar(() => new AyudaPage()));
            // The logo stays hidden on a root other than the home page.
            Assert.Equal(ViewStates.Invisible, Logo().Visibility);
            anfitrion.Atras();
            // Back from this root replaces it with InicioPage instead of backgrounding the app.
            Assert.NotNull(anfitrion.EsperarPagina<InicioPage>());
            Assert.False(Activity.TareaEnSegundoPlano);
            Assert.Equal(ViewStates.Visible, Logo().Visibility);
            // Leaving home for another root hides the logo again.
            PonerRaiz(anfitrion.Ejecutar(() => new SliderPage()));
            Assert.Equal(ViewStates.Invisible, Logo().Visibility);
        }

        [Fact]
        public void AtrasConPaginasApiladasRegresa()
        {
            var slider = PonerRaiz(anfitrion.Ejecutar(() => new SliderPage()));
            // Pushes IngresoPage by running the view model's command, as its button would, leaving
            // two pages on the stack.
            anfitrion.Ejecutar(() => ((SliderViewModel)slider.BindingContext).IrIngresoCommand.Execute(null));
            Assert.NotNull(anfitrion.EsperarPagina<IngresoPage>());
            anfitrion.Atras();
            // With two pages stacked, Back pops to SliderPage instead of backgrounding the app.
            Assert.NotNull(anfitrion.EsperarPagina<SliderPage>());
            Assert.False(Activity.TareaEnSegundoPlano);
        }

        [Fact]
        public void AtrasNuncaSaleDeRegistroUltimoPaso()
        {
            PonerRaiz(anfitrion.Ejecutar(() => new RegistroUltimoPasoPage()));
            // Opens the side menu first, so the check covers Back while the menu is showing.
            anfitrion.Ejecutar(() => App.MasterDetail.IsPresented = true);
            anfitrion.Atras();
            Assert.True(Activity.TareaEnSegundoPlano);
            anfitrion.Reanudar();
            Assert.IsType<RegistroUltimoPasoPage>(anfitrion.PaginaActual);
        }

        /// <summary>
        /// Four cases: registration card page or add-payment page, each with a scanned card or with
        /// no card returned.
        /// </summary>
        [Theory]
        [InlineData(false, true)]
        [InlineData(false, false)]
        [InlineData(true, true)]
        [InlineData(true, false)]
        public void EscaneoDeTarjetaLlenaLaTarjetaYCierraElModal(bool registro, bool escaneada)
        {
            PonerRaiz(anfitrion.Ejecutar(() => new SliderPage()));
            var pagina = anfitrion.Ejecutar<Page>(() => registro ? new RegistroDatosTarjetaPage(new Models.Objetos.ClienteDTO()) : new AgregarFormaPagoPage());
            anfitrion.Ejecutar(() => App.MasterDetail.Detail.Navigation.PushAsync(pagina));
            Assert.True(anfitrion.EsperarHasta(() => Pantalla.Arriba == pagina));
            // Sets what the next scan returns; null stands for a scan that returns no card, which
            // must leave the card fields null.
            CardIOActivity.SiguienteTarjeta = escaneada ? new CreditCard { CardNumber = "4111111111111111", ExpiryMonth = 3, ExpiryYear = 2027, Cvv = "123" } : null;
            // History length before the tap, so the wait below looks only at pages shown after it.
            var vistas = anfitrion.Ejecutar(() => Pantalla.Historial.Count);

            anfitrion.Ejecutar(() =>
            {
                // Finds the camera icon by its file name and taps its parent, which holds the tap
                // recognizer; Single fails if there is not exactly one.
                var camara = (Xamarin.Forms.View)Interfaz.Descendientes(pagina).OfType<Image>().Single(i => (i.Source as FileImageSource)?.File == "icon_camara.png").Parent;
                camara.GestureRecognizers.OfType<TapGestureRecognizer>().Single().SendTapped(camara);
            });

            // Waits for three things together: EscanearTarjeta was shown, the form is on top again
            // and no modal remains open.
            Assert.True(anfitrion.EsperarHasta(() => Pantalla.Historial.Skip(vistas).Any(p => p is Controls.EscanearTarjeta)
                && Pantalla.Arriba == pagina && pagina.Navigation.ModalStack.Count == 0));
            // The two view models hold the card under different property names.
            var tarjeta = anfitrion.Ejecutar(() => registro ? ((RegistroDatosTarjetaViewModel)pagina.BindingContext).Card : ((AgregarFormaPagoViewModel)pagina.BindingContext).Tarjeta);
            Assert.Equal(escaneada ? "4111111111111111" : null, tarjeta.Number);
            // Month 3 must come back as "03" and year 2027 as "27".
            Assert.Equal(escaneada ? "03" : null, tarjeta.ExpirationMonth);
            Assert.Equal(escaneada ? "27" : null, tarjeta.ExpirationYear);
        }

        [Theory]
        [InlineData("body")]
        [InlineData("aps.alert")]
        [InlineData("aps.alert.body")]
        public void NotificacionPushMuestraSuAlerta(string clave)
        {
            // The key is put in the text, so each case matches only its own alert and not one left
            // by an earlier case.
            var mensaje = "Aviso por " + clave;
            // Each key is one place the alert text can come from; all three must show it under the
            // TituloNotificacion title.
            anfitrion.Ejecutar(() => CrossFirebasePushNotification.Current.RecibirNotificacion(new Dictionary<string, object> { [clave] = mensaje }));
            Assert.True(anfitrion.EsperarHasta(() => Pantalla.Alertas.Any(a => a.Message == mensaje && a.Title == AppResources.TituloNotificacion)));
        }

        [Fact]
        public void NotificacionPushSinTextoNoMuestraAlerta()
        {
            // Number of alerts before the notification, so only newer ones are checked.
            var antes = anfitrion.Alertas.Length;
            anfitrion.Ejecutar(() => CrossFirebasePushNotification.Current.RecibirNotificacion(new Dictionary<string, object> { ["title"] = "Sin texto" }));
            // An empty action goes through the UI thread, giving work started by the notification
            // a chance to run before the check.
            anfitrion.Ejecutar(() => { });
            Assert.DoesNotContain(anfitrion.Alertas.Skip(antes), a => a.Message == "Sin texto");
        }

        [Fact]
        public void OpenpayCreaLaSesionDelDispositivoAlIniciar()
        {
            // The session ID must already be set when the app has started, with the main activity
            // recorded.
            Assert.False(string.IsNullOrEmpty(OpenpayImplementation.DeviceSessionId));
            Assert.IsType<MainActivity>(OpenpayImplementation.Activity);
        }

        [Theory]
        [InlineData(typeof(Controls.PersonalizadoEntry))]
        [InlineData(typeof(Controls.PersonalizadoWebView))]
        [InlineData(typeof(Controls.CustomSwitch))]
        [InlineData(typeof(Controls.ButtonDisabled))]
        [InlineData(typeof(Controls.LineSpacingLabel))]
        public void CadaControlTieneSuRenderer(System.Type control)
        {
            anfitrion.Ejecutar(() =>
            {
                // Looks up the renderer registered for the control type.
                var tipo = Registrar.Registered.GetHandlerType(control);
                // Passes the activity to renderers whose constructor takes a Context and uses the
                // parameterless constructor otherwise.
                var renderer = (IVisualElementRenderer)(tipo.GetConstructor(new[] { typeof(Android.Content.Context) }) != null ? System.Activator.CreateInstance(tipo, anfitrion.Actividad) : System.Activator.CreateInstance(tipo));
                // Attaching a new control instance must not throw.
                renderer.SetElement((VisualElement)System.Activator.CreateInstance(control));
            });
        }

        [Fact]
        public void CifradoDescifraTextosLargos()
        {
            var aes = new Droid.Dependencies.AESEncryption();
            var texto = new string('x', 5000) + "fin";
            // A 5003-character text must decrypt back to exactly what was encrypted.
            Assert.Equal(texto, aes.Decrypt(aes.Encrypt(texto)));
        }
    }
}
