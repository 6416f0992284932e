/*
 * Backs a screen with two tabs, alerts and notifications, for the client identified by
 * Settings.GuidCliente. ObtenerInformacionClienteAsync is the entry point. It loads the client,
 * loads alerts and notifications only when the profile address is complete, and then builds the
 * filter groups. Alerts are kept twice: ListaAlertasGuardadas holds the full server result, and
 * ListaAlertas holds what is shown, which ActualizarListaAlertas rebuilds from the saved list
 * using the selections in ListaFiltros. Each method that calls a service catches its own errors:
 * it shows the no-network text or the exception message in an alert, and it ignores cancellation
 * silently.
 */
using BradeLio.Cliente.Controls;
using BradeLio.Cliente.Exceptions;
using BradeLio.Cliente.Helpers;
using BradeLio.Cliente.Helpers.Base;
using BradeLio.Cliente.Models;
using BradeLio.Cliente.Models.Enumerators;
using BradeLio.Cliente.Models.Objetos;
using BradeLio.Cliente.Resources;
using BradeLio.Cliente.Services.Clientes;
using BradeLio.Cliente.Services.Notificaciones;
using BradeLio.Cliente.Views;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;

namespace BradeLio.Cliente.ViewModels
{
    public class ConsultaNotificacionesGeneralesViewModel : BaseViewModel
    {
        #region Servicios
        private readonly INotificacionesService notificacionesService;
        private readonly IClientesService clientesService;
        #endregion

        public CustomCollection<NotificacionGeneralDTO> ListaNotificaciones { get; set; }
        public CustomCollection<AlertaCreditoDTO> ListaAlertas { get; set; }
        /// <summary>
        /// Unfiltered copy of the last server result. ActualizarListaAlertas rebuilds ListaAlertas
        /// from it, and DetalleAlertaAsync flags read alerts here too so the flag survives a
        /// rebuild.
        /// </summary>
        public CustomCollection<AlertaCreditoDTO> ListaAlertasGuardadas { get; set; }
        /// <summary>
        /// The first group holds the provider options, followed by one group of alert types per
        /// provider, in the order ObtenerTiposAlertasAsync builds them.
        /// </summary>
        public CustomCollection<ListaFiltros> ListaFiltros { get; set; }
        public List<OpcionListaSimple> ListaPestanias { get; set; }

        private bool isRefreshing;
        public bool IsRefreshing
        {
            get { return isRefreshing; }
            set { isRefreshing = value; SetPropertyChanged(nameof(IsRefreshing)); }
        }

        private bool mostrarFiltro;
        public bool MostrarFiltro
        {
            get { return mostrarFiltro; }
            set { mostrarFiltro = value; SetPropertyChanged(nameof(MostrarFiltro)); }
        }

        /// <summary>
        /// IsRefreshing is lowered after the load even when the load fails, because
        /// ObtenerNotificacionesUsarioAsync catches its own exceptions and returns normally.
        /// </summary>
        public ICommand ActualizarNotificacionesCommand => new Command(async () =>
        {
            IsRefreshing = true;
            await ObtenerNotificacionesUsarioAsync();
            IsRefreshing = false;
        });

        /// <summary>
        /// After the reload, ListaAlertas again holds every saved alert, so the filter selections
        /// are cleared to match what is shown.
        /// </summary>
        public ICommand ActualizarAlertasCommand => new Command(async () =>
        {
            IsRefreshing = true;
            await ObtenerAlertasUsarioAsync();
            LimpiarSeleccionFiltros();
            IsRefreshing = false;
        });

        /// <summary>
        /// Mirrors Cliente.DireccionCompleta; alerts and notifications are loaded only while it is
        /// true.
        /// </summary>
        private bool perfilCompletado;
        public bool PerfilCompletado
        {
            get { return perfilCompletado; }
            set { perfilCompletado = value; SetPropertyChanged(nameof(PerfilCompletado)); }
        }

        /// <summary>
        /// Set once the client has loaded, whether or not the profile is complete.
        /// </summary>
        private bool procesoCompletado;
        public bool ProcesoCompletado
        {
            get { return procesoCompletado; }
            set { procesoCompletado = value; SetPropertyChanged(nameof(ProcesoCompletado)); }
        }

        private ClienteGeneralDTO cliente;
        public ClienteGeneralDTO Cliente
        {
            get { return cliente; }
            set { cliente = value; SetPropertyChanged(nameof(Cliente)); }
        }

        public ConsultaNotificacionesGeneralesViewModel(INotificacionesService notificacionesService, IClientesService clientesService)
        {
            this.notificacionesService = notificacionesService;
            this.clientesService = clientesService;

            // The collections are created once here. The load methods replace their contents with
            // ClearAndAddRange, or with Clear and Add, and never assign new instances.
            ListaNotificaciones = new CustomCollection<NotificacionGeneralDTO>();
            ListaAlertas = new CustomCollection<AlertaCreditoDTO>();
            ListaAlertasGuardadas = new CustomCollection<AlertaCreditoDTO>();
            ListaFiltros = new CustomCollection<ListaFiltros>();
            ListaPestanias = new List<OpcionListaSimple>();
        }

        public void ObtenerPestanias()
        {
            // Cleared first so that calling this again does not duplicate the two tabs (Id 1
            // alerts, Id 2 notifications).
            ListaPestanias.Clear();
            ListaPestanias.Add(new OpcionListaSimple
            {
                Id = 1,
                Descripcion = "ALERTAS",
                IconActivo = "icon_alerta_rojo",
                IconInactivo = "icon_alerta_gris"
            });
            ListaPestanias.Add(new OpcionListaSimple
            {
                Id = 2,
                Descripcion = "NOTIFICACIONES",
                IconActivo = "icon_informacion_rojo",
                IconInactivo = "icon_informacion_gris"
            });
        }

        public async Task ObtenerNotificacionesUsarioAsync()
        {
            using (new Busy(this))
                try
                {
                    var respuesta = await notificacionesService.ObtenerNotificacionesClienteAsync(Settings.GuidCliente, CancellationToken);

                    ListaNotificaciones.ClearAndAddRange(respuesta);
                }
                catch (ServiceConectivityException)
                {
                    await App.NotificationService.MostrarAlertaAsync(AppResources.TituloNotificacion, AppResources.SinConexionRed);
                    return;
                }
                catch (CancelTaskException)
                { }
                catch (Exception ex)
                {
                    await App.NotificationService.MostrarAlertaAsync(AppResources.TituloNotificacion, ex.Message);
                    return;
                }
        }

        public async Task ObtenerAlertasUsarioAsync()
        {
            using (new Busy(this))
                try
                {
                    var respuesta = await notificacionesService.ObtenerAlertasClienteAsync(Settings.GuidCliente, CancellationToken);

                    // Both lists receive the same response. ListaAlertas is the displayed list
                    // that filters rebuild, and ListaAlertasGuardadas is the source they rebuild
                    // from.
                    ListaAlertas.ClearAndAddRange(respuesta);
                    ListaAlertasGuardadas.ClearAndAddRange(respuesta);
                }
                catch (ServiceConectivityException)
                {
                    await App.NotificationService.MostrarAlertaAsync(AppResources.TituloNotificacion, AppResources.SinConexionRed);
                    return;
                }
                catch (CancelTaskException)
                { }
                catch (Exception ex)
                {
                    await App.NotificationService.MostrarAlertaAsync(AppResources.TituloNotificacion, ex.Message);
                    return;
                }
        }

        public async Task EliminarNotificacionAsync(Guid guidClienteNotificacion)
        {
            using (new Busy(this))
                try
                {
                    // The item is looked up by its Guid and removed from the screen before the
                    // server call, so it is already gone from the list if the request then fails.
                    var notificacionEliminar = ListaNotificaciones.Where(n => n.GuidClienteNotificacion == guidClienteNotificacion).FirstOrDefault();
                    ListaNotificaciones.Remove(notificacionEliminar);

                    await notificacionesService.EliminarNotificacionAsync(notificacionEliminar.GuidClienteNotificacion, CancellationToken);
                }
                catch (ServiceConectivityException)
                {
                    await App.NotificationService.MostrarAlertaAsync(AppResources.TituloNotificacion, AppResources.SinConexionRed);
                    return;
                }
                catch (CancelTaskException)
                { }
                catch (Exception ex)
                {
                    await App.NotificationService.MostrarAlertaAsync(AppResources.TituloNotificacion, ex.Message);
                    return;
                }
        }

        public async Task DetalleAlertaAsync(AlertaCreditoDTO alerta)
        {
            using (new Busy(this))
                try
                {
                    // The alert is marked read on the server first. Navigation and the local read
                    // flags happen only when the reply reports ProcesoExitoso; otherwise its
                    // Mensaje is shown.
                    var respuesta = await notificacionesService.ActualizarAlertaLeidaAsync(alerta.GuidAlertaCredito, CancellationToken);

                    if (respuesta.ProcesoExitoso)
                    {
                        // Both cyber-alarm types open the monitoring detail page, and every other
                        // type opens the generic alert page.
                        if (alerta.GuidTipoAlertasCredito == TipoAlertas.CiberAlarmaCorreo || alerta.GuidTipoAlertasCredito == TipoAlertas.CiberAlarmaTarjeta)
                        {
                            await App.MasterDetail.Detail.Navigation.PushAsync(new DetalleMonitoreoPage(alerta));
                        }
                        else
                        {
                            await App.MasterDetail.Detail.Navigation.PushAsync(new DetalleAlertaPage(alerta));
                        }


                        // While filters are active, ListaAlertas holds JSON copies, so the saved
                        // instance is flagged separately from the passed alert to keep the read
                        // state once the list is rebuilt.
                        ListaAlertasGuardadas.Where(a => a.GuidAlertaCredito == alerta.GuidAlertaCredito).FirstOrDefault().EsLeido = true;
                        alerta.EsLeido = true;
                    }
                    else
                    {
                        await App.NotificationService.MostrarAlertaAsync(AppResources.TituloNotificacion, respuesta.Mensaje);
                    }
                }
                catch (ServiceConectivityException)
                {
                    await App.NotificationService.MostrarAlertaAsync(AppResources.TituloNotificacion, AppResources.SinConexionRed);
                    return;
                }
                catch (CancelTaskException)
                { }
                catch (Exception ex)
                {
                    await App.NotificationService.MostrarAlertaAsync(AppResources.TituloNotificacion, ex.Message);
                    return;
                }
        }

        public async Task ObtenerTiposAlertasAsync()
        {
            // Runs without a Busy scope of its own. When it is called from
            // ObtenerInformacionClienteAsync it sits inside that method's scope, and its errors
            // are handled here rather than in the caller's catch blocks.
            try
            {
                // Cleared before the request, so if the request fails the filters stay empty.
                ListaFiltros.Clear();

                var tiposAlertas = await notificacionesService.ObtenerTipoAlertasAsync(CancellationToken);

                // GroupBy keeps first-appearance order, and one representative per provider feeds
                // the provider group. For example, types A and B for Buro_Credito and C for
                // Circulo_Credito give the provider options Buro_Credito and Circulo_Credito.
                var proveedores = tiposAlertas.GroupBy(x => x.TipoProvedor).Select(x => x.FirstOrDefault());

                ListaFiltros filtroTipo = new ListaFiltros();
                foreach (var proveedor in proveedores)
                {
                    // Provider option Ids are the enum name, which ActualizarListaAlertas compares
                    // with TipoProvedor.ToString() of each alert.
                    filtroTipo.Add(new OpcionFiltroDTO
                    {
                        Id = proveedor.TipoProvedor.ToString(),
                        Descripcion = ObtenerNombreProveedor(proveedor.TipoProvedor),
                        Seleccionado = false,
                        TipoFiltroAlerta = TipoFiltroAlerta.Proveedor
                    });
                }
                filtroTipo.Encabezado = AppResources.EtiquetaFiltroTipo;
                ListaFiltros.Add(filtroTipo);

                // Continuing the example, this adds a group holding A and B and a group holding C,
                // each headed by the label looked up for its provider key.
                foreach (var alertas in tiposAlertas.GroupBy(x => x.TipoProvedor))
                {
                    ListaFiltros filtroAlerta = new ListaFiltros();
                    foreach (var alerta in alertas)
                    {
                        // Type option Ids are the type Guid as a string, matched against
                        // GuidTipoAlertasCredito of each alert.
                        filtroAlerta.Add(new OpcionFiltroDTO
                        {
                            Id = alerta.GuidTipoAlertasCredito.ToString(),
                            Descripcion = alerta.TipoAlerta,
                            Seleccionado = false,
                            TipoFiltroAlerta = TipoFiltroAlerta.TipoAlerta
                        });
                    }
                    filtroAlerta.Encabezado = TipoAlertasEtiqueta.AlertaEtiqueta[alertas.Key];
                    ListaFiltros.Add(filtroAlerta);
                }
            }
            catch (ServiceConectivityException)
            {
                await App.NotificationService.MostrarAlertaAsync(AppResources.TituloNotificacion, AppResources.SinConexionRed);
            }
            catch (CancelTaskException)
            { }
            catch (Exception ex)
            {
                await App.NotificationService.MostrarAlertaAsync(AppResources.TituloNotificacion, ex.Message);
            }
        }

        public void ActualizarListaAlertas()
        {
            // Both lists start empty, so a side with no selection contributes nothing to the union
            // below.
            List<AlertaCreditoDTO> alertasProveedor = new List<AlertaCreditoDTO>();
            List<AlertaCreditoDTO> alertasTipos = new List<AlertaCreditoDTO>();
            ListaAlertas.Clear();

            // The first group is always the provider group built first by ObtenerTiposAlertasAsync;
            // until that has run, ListaFiltros is empty and no provider is selected.
            IEnumerable<string> filtrosTipoProveedor = ListaFiltros.Take(1).SelectMany(x => x.Filtros).Where(x => x.Seleccionado && x.TipoFiltroAlerta == TipoFiltroAlerta.Proveedor).Select(x => x.Id);

            // Type selections are gathered from every group, including the provider group, but
            // only options tagged TipoAlerta pass.
            IEnumerable<string> filtrosTipoAlerta = ListaFiltros.SelectMany(x => x.Filtros.Where(y => y.Seleccionado && y.TipoFiltroAlerta == TipoFiltroAlerta.TipoAlerta).Select(z => z.Id));

            // With no selection anywhere, the whole saved list is shown.
            if (filtrosTipoProveedor.Any() || filtrosTipoAlerta.Any())
            {
                if (filtrosTipoProveedor.Any())
                {
                    alertasProveedor = ListaAlertasGuardadas.Where(alerta => filtrosTipoProveedor.Contains(alerta.TipoAlertasCredito.TipoProvedor.ToString())).ToList();
                }

                if (filtrosTipoAlerta.Any())
                {
                    alertasTipos = ListaAlertasGuardadas.Where(alerta => filtrosTipoAlerta.Contains(alerta.GuidTipoAlertasCredito.ToString())).ToList();
                }

                // Selections combine as an OR. With provider Buro_Credito and type C selected, the
                // result is every Buro_Credito alert plus every alert of type C. An alert matched
                // by both appears once, because both lists hold the same saved instances. The JSON
                // round trip then gives the displayed list copies rather than the saved objects.
                var alertasListaActual = JsonConvert.DeserializeObject<List<AlertaCreditoDTO>>(JsonConvert.SerializeObject(alertasProveedor.Union(alertasTipos).ToList()));
                foreach (var alerta in alertasListaActual)
                {
                    ListaAlertas.Add(alerta);
                }
            }
            else
            {
                // Unfiltered, ListaAlertas shares the saved instances themselves, so changes to an
                // item show in both lists.
                foreach (var alerta in ListaAlertasGuardadas)
                {
                    ListaAlertas.Add(alerta);
                }
            }


        }

        public async Task ObtenerAlertasNotificacionesUsuarioAsync()
        {
            // Alerts load before notifications. Each call handles its own errors, so a failure in
            // the first does not stop the second.
            await ObtenerAlertasUsarioAsync();
            await ObtenerNotificacionesUsarioAsync();
        }

        /// <summary>
        /// Assumes ListaFiltros holds the provider group; while it is empty, the indexer below
        /// throws.
        /// </summary>
        public void LimpiarSeleccionFiltros()
        {
            // Take(1) and Skip(1) yield nothing on an empty ListaFiltros, so both loops simply do
            // nothing before the filters are loaded.
            foreach (OpcionFiltroDTO proveedor in ListaFiltros.Take(1).SelectMany(x => x.Filtros).Where(x => x.Seleccionado))
            {
                proveedor.Seleccionado = false;
            }

            // ObtenerTiposAlertasAsync adds one type group per provider, so every group from 1 on
            // is cleared.
            foreach (OpcionFiltroDTO alerta in ListaFiltros.Skip(1).SelectMany(x => x.Filtros).Where(x => x.Seleccionado))
            {
                alerta.Seleccionado = false;
            }
        }

        public async Task ObtenerInformacionClienteAsync()
        {
            try
            {
                using (new Busy(this))
                {

                    // The whole client is replaced. PerfilCompletado is then taken from its
                    // DireccionCompleta flag and decides whether the lists load.
                    Cliente = await clientesService.ObtenerInformacionClienteAsync(Settings.GuidCliente, CancellationToken);

                    PerfilCompletado = Cliente.DireccionCompleta;

                    if (PerfilCompletado)
                    {
                        await ObtenerAlertasNotificacionesUsuarioAsync();

                    }
                    ProcesoCompletado = true;

                    // Filter groups are built even when the profile is incomplete and no alerts
                    // were loaded.
                    await ObtenerTiposAlertasAsync();
                }
            }
            catch (ServiceConectivityException)
            {
                await App.NotificationService.MostrarAlertaAsync(AppResources.TituloNotificacion, AppResources.SinConexionRed);
                return;
            }
            catch (CancelTaskException)
            { }
            catch (Exception ex)
            {
                await App.NotificationService.MostrarAlertaAsync(AppResources.TituloNotificacion, ex.Message);
                return;
            }
        }

        /// <summary>
        /// Maps a provider to its filter label resource. Providers outside the four handled cases
        /// get an empty description in the provider group.
        /// </summary>
        private string ObtenerNombreProveedor(TipoProveedor proveedor)
        {
            string nombreProveedor = string.Empty;

            switch (proveedor)
            {
                case TipoProveedor.Circulo_Credito:
                    nombreProveedor = AppResources.EtiquetaFiltroCirculoCredito;
                    break;
                case TipoProveedor.Buro_Credito:
                    nombreProveedor = AppResources.EtiquetaFiltroBuroCredito;
                    break;
                case TipoProveedor.Mattica:
                    nombreProveedor = AppResources.EtiquetaFiltroDarkWeb;
                    break;
                case TipoProveedor.Identificaciones:
                    nombreProveedor = AppResources.EtiquetaFiltroRoboExtravio;
                    break;
                default:
                    nombreProveedor = string.Empty;
                    break;
            }

            return nombreProveedor;
        }
    }
}
