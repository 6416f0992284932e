/*
 * Edits a client's postal address: it loads the catalog of Mexican states, can fill state, city,
 * municipality and colony from a postal-code lookup, and sends the result to the clients service.
 * ObtenerEstadosMexicoAsync should run after Estado holds the client's stored state key, so that
 * the matching entry is preselected. It should also run before ObtenerUbicacionPorCpAsync, which
 * can only match a state already in ListaEstados. GuardarDomicilioAsync reads
 * EstadoSeleccionado.Clave, so a state must be selected first, and each async method runs under
 * Busy and reports failures through alerts.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using BradeLio.Cliente.Controls;
using BradeLio.Cliente.Exceptions;
using BradeLio.Cliente.Helpers;
using BradeLio.Cliente.Helpers.Base;
using BradeLio.Cliente.Models.Enumerators;
using BradeLio.Cliente.Models.Objetos;
using BradeLio.Cliente.Resources;
using BradeLio.Cliente.Services.Catalogos;
using BradeLio.Cliente.Services.Clientes;
using Xamarin.Forms;

namespace BradeLio.Cliente.ViewModels
{
    public class DomicilioViewModel : BaseViewModel
    {
        #region Variables

        readonly IClientesService clientesService;
        readonly ICatalogosService catalogosService;

        #endregion

        #region propiedades

        bool busquedaCpActiva { get; set; }
        public bool BusquedaCpActiva
        {
            get { return busquedaCpActiva; }
            set
            {
                busquedaCpActiva = value;
                SetPropertyChanged();
            }
        }

        string calle { get; set; }
        public string Calle
        {
            get { return calle; }
            set
            {
                calle = value;
                SetPropertyChanged();
            }
        }

        string codigoPostal { get; set; }
        public string CodigoPostal
        {
            get { return codigoPostal; }
            set
            {
                codigoPostal = value;
                SetPropertyChanged();
            }
        }

        /// <summary>
        /// Filled only by ObtenerEstadosMexicoAsync; the postal-code lookup searches it but never
        /// adds to it.
        /// </summary>
        public CustomCollection<CatalogoEstadoRepublicaDTO> ListaEstados { get; set; }

        CatalogoEstadoRepublicaDTO estadoSeleccionado { get; set; }
        public CatalogoEstadoRepublicaDTO EstadoSeleccionado
        {
            get { return estadoSeleccionado; }
            set
            {
                estadoSeleccionado = value;
                SetPropertyChanged();
            }
        }

        /// <summary>
        /// Holds the client's stored state key, used only to preselect EstadoSeleccionado after the
        /// catalog loads. Saving sends EstadoSeleccionado.Clave, not this value.
        /// </summary>
        string estado { get; set; }
        public string Estado
        {
            get { return estado; }
            set
            {
                estado = value;
                SetPropertyChanged();
            }
        }

        string ciudad { get; set; }
        public string Ciudad
        {
            get { return ciudad; }
            set
            {
                ciudad = value;
                SetPropertyChanged();
            }
        }

        string delegacion { get; set; }
        public string Delegacion
        {
            get { return delegacion; }
            set
            {
                delegacion = value;
                SetPropertyChanged();
            }
        }

        string colonia { get; set; }
        public string Colonia
        {
            get { return colonia; }
            set
            {
                colonia = value;
                SetPropertyChanged();
            }
        }
        #endregion

        #region Constructores
        public DomicilioViewModel(IClientesService clientesService, ICatalogosService catalogosService)
        {
            this.clientesService = clientesService;
            this.catalogosService = catalogosService;
            // The collection exists from construction, so the catalog load can call
            // ClearAndAddRange and the postal-code lookup can search it before any data arrives.
            ListaEstados = new CustomCollection<CatalogoEstadoRepublicaDTO>();
        }
        #endregion

        #region Metodos

        public async Task GuardarDomicilioAsync()
        {
            using (new Busy(this))
            {
                try
                {
                    // Sends only the address fields plus the client GUID from Settings, tagged as
                    // an address update; the Delegacion value is sent as Municipio. A null
                    // EstadoSeleccionado throws here, and the generic catch shows that exception's
                    // message.
                    var consumidor = new ConsumidorParcial
                    {
                        Cliente = new ClienteGeneralDTO
                        {
                            GuidCliente = Settings.GuidCliente,
                            CalleNumero = this.Calle,
                            CodigoPostal = this.CodigoPostal,
                            Estado = EstadoSeleccionado.Clave,
                            Ciudad = this.Ciudad,
                            Municipio = this.Delegacion,
                            Colonia = this.Colonia
                        },
                        TipoMovimiento = TipoMovimientoActualiza.Direccion
                    };

                    var resultado = await clientesService.ActualizarInformacionClienteAsync(consumidor, CancellationToken);

                    // On success, the modified-information flag is set in Settings before the page
                    // is popped. On failure, the page stays open and shows the service's message.
                    if (resultado.ProcesoExitoso)
                    {
                        await App.NotificationService.MostrarAlertaAsync(AppResources.TituloNotificacion, AppResources.ModificarInformacionPersonal);
                        Settings.SeModificoInformacionCliente = true;
                        await App.MasterDetail.Detail.Navigation.PopAsync();
                    }
                    else
                    {
                        await App.NotificationService.MostrarAlertaAsync(AppResources.TituloNotificacion, resultado.Mensaje);
                    }
                }
                catch (ServiceConectivityException)
                {
                    await App.NotificationService.MostrarAlertaAsync(AppResources.TituloNotificacion, AppResources.SinConexionRed);
                }
                catch (CancelTaskException) { }
                catch (Exception ex)
                {
                    await App.NotificationService.MostrarAlertaAsync(AppResources.TituloNotificacion, ex.Message);
                }
            }
        }

        public async Task ObtenerEstadosMexicoAsync()
        {
            using (new Busy(this))
            {
                try
                {
                    var result = await catalogosService.ObtenerEstadosMexicoAsync(CancellationToken);
                    if (result.Datos != null)
                    {
                        // Replaces the whole catalog; a null Datos leaves the previous list and
                        // selection untouched.
                        ListaEstados.ClearAndAddRange(result.Datos);

                        //Se selecciona el estado deacuerdo al regitro del cliente.
                        EstadoSeleccionado = ListaEstados.Where(e => e.Clave == Estado).FirstOrDefault();
                    }
                }
                catch (ServiceConectivityException)
                {
                    await App.NotificationService.MostrarAlertaAsync(AppResources.TituloNotificacion, AppResources.SinConexionRed);
                }
                catch (CancelTaskException) { }
                catch (Exception ex)
                {
                    await App.NotificationService.MostrarAlertaAsync(AppResources.TituloNotificacion, ex.Message);
                }
            }
        }

        public async Task ObtenerUbicacionPorCpAsync()
        {
            using (new Busy(this))
            {
                try
                {
                    var request = await catalogosService.ObtenerUbicacionPorCpAsync(CancellationToken, CodigoPostal);
                    if (request.ProcesoExitoso && request.Datos != null && request.Datos.Count > 0)
                    {
                        // Datos holds at least one result here, so the first one is never null.
                        var ubicacion = request.Datos.FirstOrDefault();
                        // Matches on ClaveGrafica built from the first result's AdminCode1; for
                        // example, AdminCode1 XX looks for MX-XX. With no match, the current
                        // selection stays as it was.
                        var estado = ListaEstados.FirstOrDefault(x => x.ClaveGrafica == $"MX-{ubicacion.AdminCode1}");
                        if (estado != null)
                        {
                            EstadoSeleccionado = estado;
                        }
                        // City comes from AdminName3 and municipality from AdminName2, and both
                        // are overwritten even when no state matched.
                        Ciudad = ubicacion.AdminName3;
                        Delegacion = ubicacion.AdminName2;
                        // A single result means the colony is unambiguous. With several results,
                        // for example three places sharing the postal code, Colonia is cleared and
                        // left for the user to fill.
                        if (request.Datos.Count == 1)
                        {
                            Colonia = ubicacion.PlaceName;
                        }
                        else
                        {
                            Colonia = string.Empty;
                        }
                    }
                    else
                    {
                        // Covers an unsuccessful call as well as a successful one with no results;
                        // in both cases the form fields keep their previous values. Connectivity
                        // errors show the no-network text, cancellation is silent, and other
                        // exceptions show their message.
                        await App.NotificationService.MostrarAlertaAsync(AppResources.TituloNotificacion, request.Mensaje);
                    }
                }
                catch (ServiceConectivityException)
                {
                    await App.NotificationService.MostrarAlertaAsync(AppResources.TituloNotificacion, AppResources.SinConexionRed);
                }
                catch (CancelTaskException) { }
                catch (Exception ex)
                {
                    await App.NotificationService.MostrarAlertaAsync(AppResources.TituloNotificacion, ex.Message);
                }
            }
        }

        #endregion
    }
}
