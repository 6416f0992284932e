/*
 * Keeps the RFC the user is editing for the signed-in customer and sends only that field to the
 * customer service as a partial update. The view binds to Cliente, which starts as an empty
 * customer object. ModificarInformacionClienteAsync builds a request from Settings.GuidCliente and
 * Cliente.Rfc. On success it shows a confirmation, sets Settings.SeModificoInformacionCliente,
 * copies the RFC into ReferenciaCliente and pops the page. On failure it shows the server's
 * message instead.
 */
using BradeLio.Cliente.Helpers;
using BradeLio.Cliente.Helpers.Base;
using BradeLio.Cliente.Models.Enumerators;
using BradeLio.Cliente.Models.Objetos;
using BradeLio.Cliente.Models.Services;
using BradeLio.Cliente.Resources;
using BradeLio.Cliente.Services.Clientes;
using BradeLio.Cliente.Views;
using System;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace BradeLio.Cliente.ViewModels
{
    public class ConsultaRFCViewModel : BaseViewModel
    {
        #region Atributos

        private readonly IClientesService clientesService;

        #endregion

        /// <summary>
        /// Customer object the caller supplies. Only its Rfc is overwritten, and only after the
        /// server accepts the change, so the caller sees the new value without reloading.
        /// </summary>
        public ClienteGeneralDTO ReferenciaCliente { get; set; }

        /// <summary>
        /// Backing storage for Cliente. The constructor writes it directly, so no change
        /// notification is raised during construction.
        /// </summary>
        ClienteGeneralDTO cliente { get; set; }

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

        public ConsultaRFCViewModel (IClientesService clientesService)
        {
            this.clientesService = clientesService;
            this.cliente = new ClienteGeneralDTO();
        }

        public async Task ModificarInformacionClienteAsync()
        {
            // The Busy scope wraps the whole try, so it stays open while the error alerts are
            // awaited and is disposed only when the method leaves the block.
            using (new Busy(this))
            {
                try
                {
                    // The request carries a new customer object holding just the GUID and the RFC,
                    // plus a movement type that names the single field being changed.
                    ConsumidorParcial consumidorParcial = new ConsumidorParcial
                    {
                        Cliente = new ClienteGeneralDTO { GuidCliente = Settings.GuidCliente, Rfc = cliente.Rfc },
                        TipoMovimiento = TipoMovimientoActualiza.RFC
                    };


                    ResultadoServicio<ClienteGeneralDTO> resultado = await this.clientesService.ActualizarInformacionClienteAsync(consumidorParcial, this.CancellationToken);

                    if (resultado.ProcesoExitoso)
                    {
                        await App.NotificationService.MostrarAlertaAsync(AppResources.TituloNotificacion, AppResources.ModificarInformacionPersonal);

                        // Flag shared through Settings. The email account screen resets it to
                        // false after a successful load.
                        Settings.SeModificoInformacionCliente = true;

                        // Runs before PopAsync so the previous page's object already holds the new
                        // RFC when that page reappears.
                        ActualizarInformacionVista();

                        await App.MasterDetail.Detail.Navigation.PopAsync();
                    }
                    else
                    {
                        await App.NotificationService.MostrarAlertaAsync(AppResources.TituloNotificacion, resultado.Mensaje);
                    }
                }
                catch (Exceptions.ServiceConectivityException)
                {
                    // Connection failures show a fixed no-network message rather than the
                    // exception text. Cancellation is caught next and ends the method with no
                    // alert.
                    await App.NotificationService.MostrarAlertaAsync(AppResources.TituloNotificacion, AppResources.SinConexionRed);
                    return;
                }
                catch (Exceptions.CancelTaskException) { }
                catch (Exception ex)
                {
                    await App.NotificationService.MostrarAlertaAsync(AppResources.TituloNotificacion, ex.Message);
                    return;
                }
            };
        }

        public void ActualizarInformacionVista()
        {
            // ReferenciaCliente must be assigned beforehand. If it is null, the exception reaches
            // the general catch and is shown as an alert after the success alert, and the page is
            // not popped.
            this.ReferenciaCliente.Rfc = this.Cliente.Rfc;
        }
    }
}
