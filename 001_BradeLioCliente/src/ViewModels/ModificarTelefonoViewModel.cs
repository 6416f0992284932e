/*
 * Updates the client's home phone number. ModificarInformacionClienteAsync sends a partial update
 * tagged as a phone change through IClientesService. On success it flags the change in Settings
 * and removes the page below the current one from the navigation stack. It then copies the number
 * into ReferenciaCliente and pops, so the user lands two levels back. ReferenciaCliente must be
 * assigned by the caller before a successful save.
 */
using BradeLio.Cliente.Exceptions;
using BradeLio.Cliente.Helpers.Base;
using BradeLio.Cliente.Helpers;
using BradeLio.Cliente.Models.Enumerators;
using BradeLio.Cliente.Models.Objetos;
using BradeLio.Cliente.Models.Services;
using BradeLio.Cliente.Resources;
using BradeLio.Cliente.Services.Clientes;
using System;
using System.Threading.Tasks;

namespace BradeLio.Cliente.ViewModels
{
    public class ModificarTelefonoViewModel : BaseViewModel
    {
        private readonly IClientesService clientesService;
        /// <summary>
        /// Shared client object shown by an earlier page; it is edited in place so that page
        /// reflects the new number without reloading.
        /// </summary>
        public ClienteGeneralDTO ReferenciaCliente { get; set; }
        private string numeroTelefono { get; set; }
        public string NumeroTelefono
        {
            get { return numeroTelefono; }
            set
            {
                numeroTelefono = value;
                SetPropertyChanged(nameof(NumeroTelefono));
            }
        }

        public ModificarTelefonoViewModel(IClientesService clientesService)
        {
            this.clientesService = clientesService;
        }

        public async Task ModificarInformacionClienteAsync()
        {
            // Here Busy encloses the try, so alerts in the catch blocks are shown while the view
            // model is still busy.
            using (new Busy(this))
            {
                try
                {
                    // Only GuidCliente and TelefonoCasa are filled; TipoMovimiento tells the
                    // server which field this partial update targets.
                    ConsumidorParcial consumidorParcial = new ConsumidorParcial()
                    {
                        Cliente = new ClienteGeneralDTO()
                        {
                            GuidCliente = Settings.GuidCliente,
                            TelefonoCasa = NumeroTelefono
                        },
                        TipoMovimiento = TipoMovimientoActualiza.Telefono
                    };

                    var resultado = await clientesService.ActualizarInformacionClienteAsync(consumidorParcial, CancellationToken);

                    if (resultado.ProcesoExitoso)
                    {
                        await App.NotificationService.MostrarAlertaAsync(AppResources.TituloNotificacion, AppResources.ModificarInformacionPersonal);
                        Settings.SeModificoInformacionCliente = true;
                        // Removes the page just below the current one. For example, with a stack
                        // of [A, B, C], Count - 2 = 1 removes B, and the later PopAsync leaves A
                        // on top. This needs at least two pages on the stack.
                        App.MasterDetail.Detail.Navigation.RemovePage(App.MasterDetail.Detail.Navigation.NavigationStack[App.MasterDetail.Detail.Navigation.NavigationStack.Count - 2]);
                        // Updates the shared model before popping, so the revealed page already
                        // shows the new number.
                        ActualizarInformacionVista();
                        await App.MasterDetail.Detail.Navigation.PopAsync();
                    }
                    else
                    {
                        await App.NotificationService.MostrarAlertaAsync(AppResources.TituloNotificacion, resultado.Mensaje);
                    }
                }
                catch (ServiceConectivityException e)
                {
                    await App.NotificationService.MostrarAlertaAsync(AppResources.TituloNotificacion, AppResources.SinConexionRed);
                }
                catch (CancelTaskException ex)
                {
                }
                catch (Exception e)
                {
                    await App.NotificationService.MostrarAlertaAsync(AppResources.TituloNotificacion, e.Message);
                }
            }
        }

        public void ActualizarInformacionVista()
        {
            // Reads the backing member directly; this throws if ReferenciaCliente was never
            // assigned.
            ReferenciaCliente.TelefonoCasa = numeroTelefono;
        }

    }
}
