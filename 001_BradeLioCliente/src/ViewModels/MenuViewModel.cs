/*
 * Builds and drives the side menu. The entries shown depend on the stored service state, the
 * enabled system modules and whether the device offers biometrics. Tapping an entry moves the
 * selection highlight, replaces the root page and closes the menu pane. The constructor publishes
 * two static delegates so other code can rebuild the menu or select an entry without holding this
 * instance.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using BradeLio.Cliente.Controls;
using BradeLio.Cliente.Helpers;
using BradeLio.Cliente.Helpers.Base;
using BradeLio.Cliente.Models.Enumerators;
using BradeLio.Cliente.Models.Objetos;
using BradeLio.Cliente.Views;
using Plugin.Fingerprint;
using Plugin.Fingerprint.Abstractions;

namespace BradeLio.Cliente.ViewModels
{
    public class MenuViewModel : BaseViewModel
    {
        public static Action ActualizarMenu { get; set; }
        public static Action<int> SeleccionarItemAction { get; set; }

        public CustomCollection<OpcionMenuDTO> ListaOpcionesMenu { get; set; }

        public MenuViewModel()
        {
            ListaOpcionesMenu = new CustomCollection<OpcionMenuDTO>();

            // Each new MenuViewModel overwrites these static delegates, so they always act on the
            // most recently constructed menu.
            ActualizarMenu = async () => await ObtenerOpcionesMenuAsync();
            SeleccionarItemAction = async (opcion) => await ItemTappedAsync(opcion);
        }

        public async Task ObtenerOpcionesMenuAsync()
        {
            List<OpcionMenuDTO> opcionesMenu = new List<OpcionMenuDTO>();
            // Inicio and Cerrar sesión are added in every case, so the list is never empty and
            // index 0 below is always Inicio.
            opcionesMenu.Add(new OpcionMenuDTO { Id = 0, Nombre = "Inicio", SeparadorActivo = true });

            // Any state other than Vigente yields only Inicio and Cerrar sesión. For example, a
            // Vigente plan whose modules contain only the credit-report identifier gives Ids 0, 1,
            // 4, 5, 6, 7, optionally 8, then 9.
            if (Settings.EstadoServicio == (int)ServicioEstados.Vigente)
            {
                opcionesMenu.Add(new OpcionMenuDTO { Id = 1, Nombre = "Alertas y notificaciones", AplicaNotificacion = true });

                // The module list is upper-cased before an ordinal Contains, so whether it matches
                // also depends on how the identifier constants are cased.
                if (Settings.ModuloSistemas.ToUpper().Contains(ModulosSistemasPlanes.GuidIdentificaciones) ||
                    Settings.ModuloSistemas.ToUpper().Contains(ModulosSistemasPlanes.GuidTarjetas))
                {
                    opcionesMenu.Add(new OpcionMenuDTO { Id = 2, Nombre = "Mi cartera" });
                }

                if (Settings.ModuloSistemas.ToUpper().Contains(ModulosSistemasPlanes.GuidReporteCredito))
                {
                    opcionesMenu.Add(new OpcionMenuDTO { Id = 4, Nombre = "Reporte de crédito" });
                }

                opcionesMenu.Add(new OpcionMenuDTO { Id = 5, Nombre = "Siniestros", SeparadorActivo = true });
                opcionesMenu.Add(new OpcionMenuDTO { Id = 6, Nombre = "Mi perfil" });
                opcionesMenu.Add(new OpcionMenuDTO { Id = 7, Nombre = "Ayuda" });

                if( await CrossFingerprint.Current.IsAvailableAsync(false))
                {
                    string etiquetaFingerprint = "Habilitar Face ID";
                    // The label defaults to Face ID and switches to the fingerprint text only when
                    // the reported type is Fingerprint.
                    if (await CrossFingerprint.Current.GetAuthenticationTypeAsync() == AuthenticationType.Fingerprint)
                    {
                        etiquetaFingerprint = "Habilitar huella digital";
                    }

                    opcionesMenu.Add(new OpcionMenuDTO { Id = 8, Nombre = etiquetaFingerprint, IsFingerprint = true });
                }
            }

            opcionesMenu.Add(new OpcionMenuDTO { Id = 9, Nombre = "Cerrar sesión", SeparadorActivo = true });

            ListaOpcionesMenu.ClearAndAddRange(opcionesMenu);
            // Rebuilding always resets the highlight to Inicio, whatever page is currently shown.
            ListaOpcionesMenu[0].Seleccionada = true;
        }

        public async Task ItemTappedAsync(int opcion)
        {
            OpcionMenuDTO menuSeleccionado = ListaOpcionesMenu.FirstOrDefault(x => x.Seleccionada);
            if( menuSeleccionado != null)
            {
                menuSeleccionado.Seleccionada = false;
            }

            // The integer is cast straight to MenuOpciones, so list Ids must equal the enum's
            // numeric values for the switch to open the right page.
            await MenuOpcionAsync((MenuOpciones)opcion);

            OpcionMenuDTO menuActual = ListaOpcionesMenu.FirstOrDefault(x => x.Id == (int)opcion);
            // Entry 8 is never marked selected, so after tapping it no entry stays highlighted.
            if (menuActual != null && menuActual.Id != 8)
            {
                menuActual.Seleccionada = true;
            }

            App.MasterDetail.IsPresented = false;
        }

        private async Task MenuOpcionAsync(MenuOpciones opcion)
        {
            switch (opcion)
            {
                case MenuOpciones.Inicio:
                    await App.EstablecerPaginaRaizAsync(new InicioPage());
                    break;
                case MenuOpciones.Alertas:
                    // First throws if the list has no entry with this Id; InfoAdicional is reset
                    // to zero before navigating.
                    OpcionMenuDTO menuActual = ListaOpcionesMenu.First(x => x.Id == (int)opcion);
                    menuActual.InfoAdicional = 0;
                    await App.EstablecerPaginaRaizAsync(new ConsultaNotificacionesGeneralesPage(AlertasTabOpcion.Alertas));
                    break;
                case MenuOpciones.MiCartera:
                    await App.EstablecerPaginaRaizAsync(new MiCarteraPage());
                    break;
                case MenuOpciones.ReporteCredito:
                    await App.EstablecerPaginaRaizAsync(new ReporteCreditoPage());
                    break;
                case MenuOpciones.Siniestros:
                    await App.EstablecerPaginaRaizAsync(new SiniestrosPage());
                    break;
                case MenuOpciones.MiPerfil:
                    await App.EstablecerPaginaRaizAsync(new ProtecionWEPIDPage());
                    break;
                case MenuOpciones.Ayuda:
                    await App.EstablecerPaginaRaizAsync(new AyudaPage());
                    break;
                case MenuOpciones.CerrarSesion:
                    // Settings are cleared before MainPage becomes the root.
                    Settings.Clear();
                    await App.EstablecerPaginaRaizAsync(new MainPage());
                    break;
                default:
                    break;
            }
        }
    }
}
