using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using BradeLio.Cliente.Helpers;
using BradeLio.Cliente.Models.Objetos;
using BradeLio.Cliente.Models.Security;
using BradeLio.Cliente.Services.Login;
using BradeLio.Cliente.Services.Registro;
using BradeLio.Cliente.ViewModels;
using BradeLio.Cliente.Views;
using BradeLio.Host;
using BradeLio.Servidor;
using Xamarin.Forms;
using Xunit;

namespace BradeLio.Cliente.Tests
{
    /// <summary>
    /// What the job tests do as a user: find what is on the page, type, press, tap; restart the app; and the
    /// clients they start from.
    /// </summary>
    public static class Interfaz
    {
        static int ultimoTelefono = new Random().Next(10000000, 80000000);

        /// <summary>
        /// The element and everything below it in the page's tree.
        /// </summary>
        public static IEnumerable<Element> Descendientes(Element raiz)
        {
            yield return raiz;
            foreach (var hijo in ((IElementController)raiz).LogicalChildren.SelectMany(Descendientes))
            {
                yield return hijo;
            }
        }

        public static T Buscar<T>(this Anfitrion anfitrion, Element raiz, Func<T, bool> condicion = null) where T : Element
        {
            return anfitrion.Ejecutar(() => Descendientes(raiz).OfType<T>().FirstOrDefault(e => condicion == null || condicion(e)));
        }

        public static void Escribir(this Anfitrion anfitrion, Entry entrada, string texto)
        {
            anfitrion.Ejecutar(() => entrada.Text = texto);
        }

        /// <summary>
        /// Presses the page's button with that text; it must be there and enabled.
        /// </summary>
        public static void Pulsar(this Anfitrion anfitrion, Page pagina, string texto)
        {
            var boton = anfitrion.Buscar<Button>(pagina, b => b.Text == texto);
            Assert.NotNull(boton);
            Assert.True(anfitrion.Ejecutar(() => boton.IsEnabled), texto + " is not enabled");
            anfitrion.Ejecutar(() => boton.SendClicked());
        }

        public static bool Habilitado(this Anfitrion anfitrion, Page pagina, string texto)
        {
            return anfitrion.Ejecutar(() => anfitrion.Buscar<Button>(pagina, b => b.Text == texto).IsEnabled);
        }

        /// <summary>
        /// Taps the label with that text, through the first tap gesture on it or on the views that hold it.
        /// </summary>
        public static void Tocar(this Anfitrion anfitrion, Page pagina, string texto)
        {
            anfitrion.TocarVista(anfitrion.Buscar<Label>(pagina, l => l.Text == texto));
        }

        /// <summary>
        /// Taps the view through the first tap gesture on it, within it, or on the views that hold it.
        /// </summary>
        public static void TocarVista(this Anfitrion anfitrion, Element elemento)
        {
            anfitrion.Ejecutar(() =>
            {
                elemento = Descendientes(elemento).OfType<View>().FirstOrDefault(v => v.GestureRecognizers.OfType<TapGestureRecognizer>().Any()) ?? elemento;
                while (!(elemento is View vista && vista.GestureRecognizers.OfType<TapGestureRecognizer>().Any()))
                {
                    elemento = elemento.Parent;
                }
                ((View)elemento).GestureRecognizers.OfType<TapGestureRecognizer>().First().SendTapped((View)elemento);
            });
        }

        /// <summary>
        /// Types the phone (unless null: the saved one stays) and the password on the sign-in page.
        /// </summary>
        public static void Ingresar(this Anfitrion anfitrion, IngresoPage ingreso, string telefono, string contrasenia)
        {
            if (telefono != null)
            {
                anfitrion.Escribir(anfitrion.Buscar<Entry>(ingreso, e => e.Keyboard == Keyboard.Telephone), telefono);
            }
            anfitrion.Escribir(anfitrion.Buscar<Entry>(ingreso, e => e.IsPassword), contrasenia);
        }

        /// <summary>
        /// Whether the element and all that hold it on its page are visible.
        /// </summary>
        public static bool Visible(this Anfitrion anfitrion, Element elemento)
        {
            return elemento != null && anfitrion.Ejecutar(() =>
            {
                for (var e = elemento; e != null && !(e is Page); e = e.Parent)
                {
                    if (e is VisualElement v && !v.IsVisible)
                    {
                        return false;
                    }
                }
                return true;
            });
        }

        /// <summary>
        /// Waits for an alert with that message among those shown after the first <paramref name="desde"/> ones.
        /// </summary>
        public static void EsperarMensaje(this Anfitrion anfitrion, int desde, string mensaje)
        {
            Assert.True(anfitrion.EsperarHasta(() => anfitrion.Alertas.Skip(desde).Any(a => a.Message == mensaje)),
                mensaje + " was not shown; shown: " + string.Join(" | ", anfitrion.Alertas.Skip(desde).Select(a => a.Message)));
        }

        /// <summary>
        /// Lets the app finish what it asked the server, closes it as Android does and starts it again; with borrar, its saved settings go first (a
        /// first run).
        /// </summary>
        public static void Reiniciar(this AnfitrionFixture fixture, bool borrar = false)
        {
            // Requests the old app's pages still have in flight would land in the new one.
            fixture.Anfitrion.EsperarHasta(() => fixture.ServidorQuieto);
            fixture.Anfitrion.Detener();
            fixture.Anfitrion.EsperarFin();
            fixture.Anfitrion.EsperarHasta(() => fixture.ServidorQuieto);
            if (borrar && Directory.Exists(fixture.Carpeta))
            {
                Directory.Delete(fixture.Carpeta, true);
            }
            fixture.Anfitrion.Iniciar();
        }

        public static string NuevoTelefono()
        {
            return "55" + Interlocked.Increment(ref ultimoTelefono).ToString("D8");
        }

        /// <summary>
        /// Registers a client whose card plan is paid (test code makes the Openpay stand-in pay) and confirms
        /// it, through the app's own services; answers its phone.
        /// </summary>
        public static string ClienteVigente(this AnfitrionFixture fixture, string contrasenia = "Secreta123")
        {
            string telefono = NuevoTelefono();
            var plan = fixture.Estado.Planes.First(p => p.Activo);
            Openpay.CobrosPagados = true;
            try
            {
                fixture.Anfitrion.Ejecutar(async () =>
                {
                    Settings.GuidTipoPlan = plan.GuidTipoPlan;
                    Settings.EsPorCodigo = false;
                    var token = await CrossOpenpay.Current.CreateTokenFromCardAsync(new Models.Openpay.Card { Number = "4111111111111111", HolderName = "Ana Prueba", ExpirationMonth = "12", ExpirationYear = "30", Cvv2 = "123" }, CancellationToken.None);
                    var registro = await CommonServiceLocator.ServiceLocator.Current.GetInstance<IRegistroService>().RegistrarClienteAsync(new ClienteDTO
                    {
                        PrimerNombre = "Ana",
                        ApPaterno = "Prueba",
                        CorreoElectronico = "ana" + telefono + "@correo.mx",
                        TelefonoCelular = telefono,
                        TokenFormaPagoId = token.Id,
                        Marca = token.Card.Brand,
                        Digitos = "1111",
                        NombreCompletoTarjeta = token.Card.HolderName
                    }, CancellationToken.None);
                    Assert.True(registro.ProcesoExitoso, registro.Mensaje);
                    var confirmacion = await CommonServiceLocator.ServiceLocator.Current.GetInstance<ILoginService>().ValidarClaveConfirmacionAsync(new TextoConfirmacionModel
                    {
                        GuidUsuario = registro.Dato.GuidUsuario,
                        TextoConfirmacion = fixture.Estado.UltimoCodigoConfirmacion(telefono),
                        Contrasenia = ClaseCifrado.CifraString(contrasenia)
                    }, CancellationToken.None);
                    Assert.True(confirmacion.ProcesoExitoso, confirmacion.Mensaje);
                }).Wait();
            }
            finally
            {
                Openpay.CobrosPagados = false;
            }
            return telefono;
        }

        /// <summary>
        /// Waits for a home page other than <paramref name="anterior"/> on screen, done loading what it shows
        /// (a sign-out while it still loads would send its next call without a session).
        /// </summary>
        public static InicioPage EsperarInicio(this Anfitrion anfitrion, Page anterior = null)
        {
            Assert.True(anfitrion.EsperarHasta(() => anfitrion.PaginaActual is InicioPage inicio && inicio != anterior && !((InicioViewModel)inicio.BindingContext).IsBusy));
            return (InicioPage)anfitrion.PaginaActual;
        }

        /// <summary>
        /// Starts the app afresh and signs in from the slider as a user does; answers the page it lands on
        /// (the assistant on a number's first sign-in, the home page after).
        /// </summary>
        public static Page IniciarSesion(this AnfitrionFixture fixture, string telefono, string contrasenia = "Secreta123")
        {
            var anfitrion = fixture.Anfitrion;
            fixture.Reiniciar(borrar: true);
            anfitrion.Tocar(anfitrion.EsperarPagina<SliderPage>(), "YA TENGO CUENTA, INGRESAR");
            var ingreso = anfitrion.EsperarPagina<IngresoPage>();
            anfitrion.Ingresar(ingreso, telefono, contrasenia);
            anfitrion.Pulsar(ingreso, "INGRESAR");
            Assert.True(anfitrion.EsperarHasta(() => anfitrion.PaginaActual is InicioPage || anfitrion.PaginaActual is AsistentePage));
            return anfitrion.PaginaActual;
        }
    }
}
