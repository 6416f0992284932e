// Stands in for the device's screen as the Xamarin.Forms Android platform drives it: the page on top (the Detail
// NavigationPage's current page, or the top modal page) gets Appearing/Disappearing and, for itself and each view on
// it that the app exports a renderer for, that renderer; alerts and action sheets (MessagingCenter "Xamarin.SendAlert" /
// "Xamarin.SendActionSheet") are printed and kept until answered; uris handed to the platform (Device.OpenUri)
// are kept. Everything here runs on the main loop.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using Xamarin.Forms.Internals;

namespace Xamarin.Forms.Platform.Android
{
    public static class Pantalla
    {
        static readonly ConditionalWeakTable<VisualElement, IVisualElementRenderer> renderers = new ConditionalWeakTable<VisualElement, IVisualElementRenderer>();
        static readonly ConditionalWeakTable<Page, object> dibujadas = new ConditionalWeakTable<Page, object>();
        static Page raiz;
        static bool instalada;

        /// <summary>
        /// The page the user sees.
        /// </summary>
        public static Page Arriba { get; private set; }

        /// <summary>
        /// Every page that came on top, in order.
        /// </summary>
        public static List<Page> Historial { get; } = new List<Page>();

        /// <summary>
        /// Every alert shown, in order; the pending ones have no result yet.
        /// </summary>
        public static List<AlertArguments> Alertas { get; } = new List<AlertArguments>();

        public static List<ActionSheetArguments> Menus { get; } = new List<ActionSheetArguments>();

        /// <summary>
        /// Uris handed to the platform (a phone call arrives as tel:...).
        /// </summary>
        public static List<Uri> UrisAbiertas { get; } = new List<Uri>();

        /// <summary>
        /// When true (the default) each alert is answered at once with its cancel button, or accept if it has
        /// none, and each action sheet with its cancel button; when false they wait for Responder.
        /// </summary>
        public static bool RespuestaAutomatica { get; set; } = true;

        public static IEnumerable<AlertArguments> AlertasPendientes => Alertas.Where(a => !a.Result.Task.IsCompleted);

        /// <summary>
        /// The renderer the screen made for the page or view, if the app exports one for it; null otherwise.
        /// </summary>
        public static IVisualElementRenderer Renderer(VisualElement elemento)
        {
            return renderers.TryGetValue(elemento, out var renderer) ? renderer : null;
        }

        public static void Instalar()
        {
            if (instalada)
            {
                return;
            }
            instalada = true;
            MessagingCenter.Subscribe<Page, AlertArguments>(typeof(Pantalla), Page.AlertSignalName, (pagina, alerta) =>
            {
                var botones = alerta.Cancel == null ? alerta.Accept : alerta.Accept == null ? alerta.Cancel : $"{alerta.Accept}/{alerta.Cancel}";
                Console.WriteLine($"[alerta] {alerta.Title}: {alerta.Message} [{botones}]");
                Alertas.Add(alerta);
                if (RespuestaAutomatica)
                {
                    alerta.SetResult(alerta.Cancel == null);
                }
            });
            MessagingCenter.Subscribe<Page, ActionSheetArguments>(typeof(Pantalla), Page.ActionSheetSignalName, (pagina, menu) =>
            {
                Console.WriteLine($"[menu] {menu.Title} [{string.Join("/", menu.Buttons)}] {menu.Cancel}");
                Menus.Add(menu);
                if (RespuestaAutomatica)
                {
                    menu.SetResult(menu.Cancel);
                }
            });
            BuclePrincipal.Revisar += Revisar;
        }

        public static void Responder(AlertArguments alerta, bool aceptar)
        {
            alerta.SetResult(aceptar);
        }

        public static void AbrirUri(Uri uri)
        {
            Console.WriteLine($"[android] abre {uri}");
            UrisAbiertas.Add(uri);
        }

        /// <summary>
        /// Looks at what the app shows; when the page on top changed, the old one disappears and the new one
        /// appears (with its renderer, if the app exports one for it), and its name is printed.
        /// </summary>
        static void Revisar()
        {
            var principal = Application.Current?.MainPage;
            if (principal == null)
            {
                return;
            }
            if (principal != raiz)
            {
                raiz = principal;
                Mostrar(principal);
                Mostrar((principal as MasterDetailPage)?.Master);
            }
            var arriba = Superior(principal);
            if (arriba == Arriba)
            {
                return;
            }
            Arriba?.SendDisappearing();
            Arriba = arriba;
            Historial.Add(arriba);
            Console.WriteLine($"[pantalla] {arriba.GetType().Name}");
            Mostrar(arriba);
            Dibujar(arriba);
        }

        /// <summary>
        /// The page is on the platform (its pending alerts go out) and appears.
        /// </summary>
        static void Mostrar(Page pagina)
        {
            if (pagina != null)
            {
                pagina.IsPlatformEnabled = true;
                pagina.SendAppearing();
            }
        }

        static Page Superior(Page pagina)
        {
            var modales = pagina.Navigation.ModalStack;
            if (modales.Count > 0)
            {
                pagina = modales[modales.Count - 1];
            }
            while (true)
            {
                if (pagina is MasterDetailPage maestroDetalle)
                {
                    pagina = maestroDetalle.Detail;
                }
                else if (pagina is IPageContainer<Page> contenedor && contenedor.CurrentPage != null)
                {
                    pagina = contenedor.CurrentPage;
                }
                else
                {
                    return pagina;
                }
            }
        }

        /// <summary>
        /// The page and each view on it get their renderers once, and so does each view added to it later.
        /// </summary>
        static void Dibujar(Page pagina)
        {
            if (dibujadas.TryGetValue(pagina, out _))
            {
                return;
            }
            dibujadas.Add(pagina, null);
            pagina.DescendantAdded += (emisor, e) => DibujarElemento(e.Element);
            DibujarArbol(pagina);
        }

        static void DibujarArbol(Element elemento)
        {
            DibujarElemento(elemento);
            foreach (var hijo in ((IElementController)elemento).LogicalChildren)
            {
                DibujarArbol(hijo);
            }
        }

        static void DibujarElemento(Element elemento)
        {
            var tipo = Registrar.Registered.GetHandlerTypeForObject(elemento);
            if (tipo == null || !(elemento is VisualElement visual) || renderers.TryGetValue(visual, out _))
            {
                return;
            }
            // As the platform does, a renderer without a constructor taking the context is built with none.
            var renderer = (IVisualElementRenderer)(tipo.GetConstructor(new[] { typeof(global::Android.Content.Context) }) != null
                ? Activator.CreateInstance(tipo, Forms.Context)
                : Activator.CreateInstance(tipo));
            renderers.Add(visual, renderer);
            renderer.SetElement(visual);
        }
    }
}
