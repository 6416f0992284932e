/*
 * Keeps the birth date the user is editing for the signed-in customer and sends only that field to
 * the customer service as a partial update. Cliente starts with a default date so the picker has a
 * value. ModificarInformacionClienteAsync builds the request from Settings.GuidCliente and
 * Cliente.FechaNacimiento. On success it alerts, sets Settings.SeModificoInformacionCliente,
 * copies the date into ReferenciaCliente and pops the page. On failure it shows the server's
 * message.
 */
using BradeLio.Cliente.Exceptions;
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
    public class ConsultarFechaNacimientoViewModel : BaseViewModel
    {
        #region Atributos

        private readonly IClientesService clientesService;

        #endregion

        /// <summary>
        /// Customer object the caller supplies. Only its FechaNacimiento is overwritten, after the
        /// server accepts the change.
        /// </summary>
        public ClienteGeneralDTO ReferenciaCliente { get; set; }

        /// <summary>
        /// Backing storage for Cliente, written directly by the constructor without raising a
        /// notification.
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

        public ConsultarFechaNacimientoViewModel (IClientesService clientesService)
        {
            this.clientesService = clientesService;
            // The default is eighteen years before the current local time, time of day included,
            // so an untouched picker submits that value.
            this.cliente = new ClienteGeneralDTO() { FechaNacimiento = DateTime.Now.AddYears(-18) };
        }

        public async Task ModificarInformacionClienteAsync()
        {
            // The Busy scope encloses the try, so it is still open while the error alerts are
            // awaited.
            using (new Busy(this))
            {
                try
                {
                    // Only the GUID and the birth date are sent, and the movement type tells the
                    // service which single field changes.
                    ConsumidorParcial consumidorParcial = new ConsumidorParcial
                    {
                        Cliente = new ClienteGeneralDTO { GuidCliente = Settings.GuidCliente, FechaNacimiento = cliente.FechaNacimiento },
                        TipoMovimiento = TipoMovimientoActualiza.Fecha_Nacimiento
                    };


                    ResultadoServicio<ClienteGeneralDTO> resultado = await this.clientesService.ActualizarInformacionClienteAsync(consumidorParcial, this.CancellationToken);

                    if (resultado.ProcesoExitoso)
                    {
                        await App.NotificationService.MostrarAlertaAsync(AppResources.TituloNotificacion, AppResources.ModificarInformacionPersonal);

                        Settings.SeModificoInformacionCliente = true;

                        // Runs before PopAsync so the previous page already shows the new date
                        // when it reappears.
                        ActualizarInformacionVista();

                        await App.MasterDetail.Detail.Navigation.PopAsync();
                    }
                    else
                    {
                        // A rejected update shows the server's own message and leaves both the
                        // page and ReferenciaCliente unchanged.
                        await App.NotificationService.MostrarAlertaAsync(AppResources.TituloNotificacion, resultado.Mensaje);
                    }
                }
                catch (Exceptions.ServiceConectivityException)
                {
                    // Connectivity errors get a fixed no-network message. A cancelled task is
                    // caught next and ends silently.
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
            // Throws if ReferenciaCliente was never assigned. In that case the general catch shows
            // the error, and the page stays open.
            this.ReferenciaCliente.FechaNacimiento = this.Cliente.FechaNacimiento;
        }
    }
}
