/*
 * Backs the plan detail screen. It loads the customer and the services included in the plan, shows
 * a detail panel for the service the user taps, and can send the user to the screen where that
 * service is set up. VerDetalle copies the tapped service into the panel properties and calls
 * ValidarDetalleServicio, which picks the instruction text and whether the direct-access shortcut
 * is enabled. IrAccceso then uses the same selection to choose the target page. Both decisions
 * compare the text of the service identifier with three known identifiers. OcultarDetalle clears
 * the selection, so a service must be selected before IrAccceso runs.
 */
using BradeLio.Cliente.Exceptions;
using BradeLio.Cliente.Helpers;
using BradeLio.Cliente.Helpers.Base;
using BradeLio.Cliente.Models;
using BradeLio.Cliente.Models.Enumerators;
using BradeLio.Cliente.Models.Objetos;
using BradeLio.Cliente.Models.Services;
using BradeLio.Cliente.Resources;
using BradeLio.Cliente.Services.Clientes;
using BradeLio.Cliente.Views;
using System;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;

namespace BradeLio.Cliente.ViewModels
{
    public class DetallePlanViewModel : BaseViewModel
    {
        #region Atributos

        /// <summary>
        /// Service used for both the customer load and the services load.
        /// </summary>
        private readonly IClientesService clientesService;

        #endregion

        #region Propiedades generales

        #region Cliente

        ClienteGeneralDTO cliente { get; set; }

        /// <summary>
        /// Stays null until ObtenerInformacionClienteAsync succeeds, because the constructor does
        /// not set it.
        /// </summary>
        public ClienteGeneralDTO Cliente
        {
            get
            {
                return this.cliente;
            }
            set
            {
                this.cliente = value;
                SetPropertyChanged(nameof(Cliente));
            }
        }

        #endregion

        #region DetalleServiciosCliente

        ServiciosIncluidosDTO detalleServiciosCliente { get; set; }
        /// <summary>
        /// Starts as an empty object from the constructor and is replaced only by a successful load
        /// that returns data.
        /// </summary>
        public ServiciosIncluidosDTO DetalleServiciosCliente
        {
            get
            {
                return this.detalleServiciosCliente;
            }
            set
            {
                this.detalleServiciosCliente = value;
                SetPropertyChanged(nameof(DetalleServiciosCliente));
            }
        }

        #endregion

        #region MostrarDetalle

        DetalleServiciosDTO detalleServiciosSeleccionado { get; set; }

        /// <summary>
        /// The service shown in the panel, or null while the panel is hidden. IrAccceso and
        /// ValidarDetalleServicio read it without a null check.
        /// </summary>
        public DetalleServiciosDTO DetalleServiciosSeleccionado
        {
            get
            {
                return this.detalleServiciosSeleccionado;
            }
            set
            {
                this.detalleServiciosSeleccionado = value;
                SetPropertyChanged(nameof(DetalleServiciosSeleccionado));
            }
        }

        #endregion

        #region DetalleVisible

        bool detalleVisible { get; set; }

        /// <summary>
        /// Controls panel visibility. VerDetalle sets it true and OcultarDetalle sets it false.
        /// </summary>
        public bool DetalleVisible
        {
            get
            {
                return this.detalleVisible;
            }
            set
            {
                this.detalleVisible = value;
                SetPropertyChanged(nameof(DetalleVisible));
            }
        }

        #endregion

        #region DetalleServicioNombre

        string detalleServicioNombre { get; set; }

        public string DetalleServicioNombre
        {
            get
            {
                return this.detalleServicioNombre;
            }
            set
            {
                this.detalleServicioNombre = value;
                SetPropertyChanged(nameof(DetalleServicioNombre));
            }
        }

        #endregion

        #region DetalleServicioDescripcion

        string detalleServicioDescripcion { get; set; }

        public string DetalleServicioDescripcion
        {
            get
            {
                return this.detalleServicioDescripcion;
            }
            set
            {
                this.detalleServicioDescripcion = value;
                SetPropertyChanged(nameof(DetalleServicioDescripcion));
            }
        }

        #endregion

        #region DetalleServicioActivo

        bool detalleServicioActivo { get; set; }

        public bool DetalleServicioActivo
        {
            get
            {
                return this.detalleServicioActivo;
            }
            set
            {
                this.detalleServicioActivo = value;
                SetPropertyChanged(nameof(DetalleServicioActivo));
            }
        }

        #endregion

        #region AccesoDirectoActivo

        bool accesoDirectoActivo { get; set; }
        /// <summary>
        /// True only for one of the three known services that is not yet active, so the panel
        /// offers a shortcut to set it up. It is false for active or unrecognized services.
        /// </summary>
        public bool AccesoDirectoActivo
        {
            get
            {
                return this.accesoDirectoActivo;
            }
            set
            {
                this.accesoDirectoActivo = value;
                SetPropertyChanged(nameof(AccesoDirectoActivo));
            }
        }

        #endregion

        #region DetalleServicioInstruccion

        string detalleServicioInstruccion { get; set; }
        /// <summary>
        /// Instruction text chosen per known service. For an unrecognized service it is not
        /// reassigned, so it keeps the text from the previously selected service.
        /// </summary>
        public string DetalleServicioInstruccion
        {
            get
            {
                return this.detalleServicioInstruccion;
            }
            set
            {
                this.detalleServicioInstruccion = value;
                SetPropertyChanged(nameof(DetalleServicioInstruccion));
            }
        }

        #endregion

        #endregion

        #region Commands

        public ICommand OcultarDetalleCommand
        {
            get
            {
                // A new Command is built on each read and closes the panel.
                return new Command(() => OcultarDetalle());
            }
        }

        public ICommand IrCommand
        {
            get
            {
                // A new Command is built on each read. It navigates based on the current
                // selection.
                return new Command(() => IrAccceso());
            }
        }

        #endregion

        #region Constructores

        public DetallePlanViewModel(IClientesService clientesService)
        {
            this.clientesService = clientesService;

            // Gives the view a non-null object to bind to before the service list arrives.
            this.DetalleServiciosCliente = new ServiciosIncluidosDTO();
        }

        #endregion

        #region Metodos Expuestos

        /// <summary>
        /// Assumes detalle is not null. Its name, description and active flag are copied into
        /// separate properties so each raises its own change notification.
        /// </summary>
        public void VerDetalle(DetalleServiciosDTO detalle)
        {
            DetalleServiciosSeleccionado = detalle;

            DetalleServicioNombre = detalle.NombreServicio;
            DetalleServicioDescripcion = detalle.Descripcion;
            DetalleServicioActivo = detalle.Activo;
            DetalleVisible = true;
            // Runs last because it reads DetalleServiciosSeleccionado, which must already hold the
            // new selection.
            ValidarDetalleServicio();
        }

        public void OcultarDetalle()
        {
            // After this, IrAccceso and ValidarDetalleServicio must not run until VerDetalle is
            // called again.
            DetalleServiciosSeleccionado = null;
            DetalleVisible = false;
        }

        public void IrAccceso()
        {
            // The identifier's text is compared with ==, an ordinal, case-sensitive match, so the
            // constants must be in exactly the format ToString produces. A service that matches
            // none of the three navigates nowhere.
            if (DetalleServiciosSeleccionado.GuidServicioModel.ToString() == TiposServicios.GuidActividadCrediticia)
            {
                // Only this page receives the customer. It gets whatever
                // ObtenerInformacionClienteAsync last stored, which is null if no load has
                // finished yet.
                App.MasterDetail.Detail.Navigation.PushAsync(new DomicilioPage(this.Cliente));
            }

            else if (DetalleServiciosSeleccionado.GuidServicioModel.ToString() == TiposServicios.GuidIdentificaciones)
            {
                App.MasterDetail.Detail.Navigation.PushAsync(new IdentificacionesPage());
            }

            else if (DetalleServiciosSeleccionado.GuidServicioModel.ToString() == TiposServicios.GuidTarjetas)
            {
                App.MasterDetail.Detail.Navigation.PushAsync(new TarjetasPage());
            }
        }

        private void ValidarDetalleServicio()
        {
            // Same three-way comparison as IrAccceso. Keep both in step when adding a service, or
            // the shortcut could be enabled for a service that leads nowhere.
            if (DetalleServiciosSeleccionado.GuidServicioModel.ToString() == TiposServicios.GuidActividadCrediticia)
            {
                // Negates Activo: Activo false gives true, showing the shortcut, and Activo true
                // hides it.
                AccesoDirectoActivo = !DetalleServiciosSeleccionado.Activo;
                DetalleServicioInstruccion = AppResources.EtiquetaDetalleInstruccionUno;
            }

            else if (DetalleServiciosSeleccionado.GuidServicioModel.ToString() == TiposServicios.GuidIdentificaciones)
            {
                AccesoDirectoActivo = !DetalleServiciosSeleccionado.Activo;
                DetalleServicioInstruccion = AppResources.EtiquetaDetalleInstruccionDos;
            }

            else if (DetalleServiciosSeleccionado.GuidServicioModel.ToString() == TiposServicios.GuidTarjetas)
            {
                AccesoDirectoActivo = !DetalleServiciosSeleccionado.Activo;
                DetalleServicioInstruccion = AppResources.EtiquetaDetalleInstruccionTres;
            }
            else
            {
                // An unrecognized service never gets the shortcut, whatever its Activo value.
                AccesoDirectoActivo = false;
            }
        }

        public async Task ObtenerInformacionClienteAsync()
        {
            try
            {
                // Here the Busy scope sits inside the try, so it closes before any alert is shown.
                using (new Busy(this))
                {
                    // Replaces the customer on success. If the call throws, the previous value
                    // stays.
                    this.Cliente = await this.clientesService.ObtenerInformacionClienteAsync(Settings.GuidCliente, this.CancellationToken);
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

        public async Task ObtenerDetalleServiciosClienteAsync()
        {
            // Here the Busy scope encloses the try, so it stays open while alerts are awaited.
            using (new Busy(this))
            {
                try
                {
                    ResultadoServicio<ServiciosIncluidosDTO> resultado = await this.clientesService.ObtenerServiciosIncuidosClienteAsync(this.CancellationToken);

                    // An unsuccessful result, or one without data, is ignored with no message and
                    // leaves the previous services object in place.
                    if (resultado.ProcesoExitoso && resultado.Dato != null)
                    {
                        DetalleServiciosCliente = resultado.Dato;
                    }
                }
                catch (ServiceConectivityException)
                {
                    await App.NotificationService.MostrarAlertaAsync(AppResources.TituloNotificacion, AppResources.SinConexionRed);
                    return;
                }
                catch (CancelTaskException) { }
                catch (Exception ex)
                {
                    await App.NotificationService.MostrarAlertaAsync(AppResources.TituloNotificacion, ex.Message);
                    return;
                }
            };
        }
        #endregion
    }
}
