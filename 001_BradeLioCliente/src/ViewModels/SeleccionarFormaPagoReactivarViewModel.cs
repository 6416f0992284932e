/*
 * Lets a customer choose the saved card used to pay for reactivating a plan, and then pay with it.
 * ObtenerFormasPagoAsync fills ListaFormasPago from IFormaPagoService.
 * AsignarFormaPagoDefectoAsync and DeseleccionarLista keep the EsPorDefecto flags in that list in
 * step with the server. PagarAsync charges the entry marked default against Settings.GuidTipoPlan
 * through IClientesService. Card removal arrives through MessagingCenter from FormaPagoView and is
 * delegated to FormasPagoHelper, and the list changes only when the helper reports success.
 */
using BradeLio.Cliente.Controls;
using BradeLio.Cliente.Exceptions;
using BradeLio.Cliente.Helpers;
using BradeLio.Cliente.Helpers.Base;
using BradeLio.Cliente.Models.Enumerators;
using BradeLio.Cliente.Models.Objetos;
using BradeLio.Cliente.Resources;
using BradeLio.Cliente.Services.Clientes;
using BradeLio.Cliente.Services.FormaPago;
using BradeLio.Cliente.Views;
using System;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;

namespace BradeLio.Cliente.ViewModels
{
    public class SeleccionarFormaPagoReactivarViewModel : BaseViewModel
    {
        #region Properties

        private readonly IFormaPagoService formaPagoService;

        private readonly IClientesService clienteService;

        /// <summary>
        /// Taken from the application-wide "Locator" resource instead of the constructor
        /// parameters, so that resource must hold a ServiceLocator before this view model is built.
        /// </summary>
        public readonly FormasPagoHelper formasPagoHelper;

        /// <summary>
        /// Shared by every task here: ObtenerFormasPagoAsync fills it, AsignarFormaPagoDefectoAsync
        /// edits its default flags, PagarAsync reads it and EliminaFormaPagoAsync removes from it.
        /// </summary>
        public CustomCollection<FormaPagoDTO> ListaFormasPago { get; set; }

        public PlanDTO planSeleccionado { get; set; }
        public PlanDTO PlanSeleccionado
        {
            get { return planSeleccionado; }
            set
            {
                planSeleccionado = value;
                SetPropertyChanged(nameof(PlanSeleccionado));
            }
        }

        #endregion

        #region "Commands"

        /// <summary>
        /// Only pushes AgregarFormaPagoPage; this view model adds entries to ListaFormasPago only
        /// in ObtenerFormasPagoAsync, so a new card shows up after that task runs again.
        /// </summary>
        public ICommand AgregarFormaPagoCommand
        {
            get { return new Command(async () => { await AgregarFormaPagoAsync(); }); }
        }

        public ICommand PagarCommand
        {
            get { return new Command(async () => { await PagarAsync(); }); }
        }

        #endregion

        #region ctor

        public SeleccionarFormaPagoReactivarViewModel(IFormaPagoService formaPagoService, IClientesService clienteService)
        {
            this.formaPagoService = formaPagoService;
            this.clienteService = clienteService;
            this.formasPagoHelper = ((ServiceLocator)Application.Current.Resources["Locator"]).FormasPagoHelper;

            ListaFormasPago = new CustomCollection<FormaPagoDTO>();
        }

        #endregion

        #region Task

        /// <summary>
        /// Task que navega a la pantalla de agregar una forma de pago
        /// </summary>
        /// <returns></returns>
        private async Task AgregarFormaPagoAsync()
        {
            await App.MasterDetail.Detail.Navigation.PushAsync(new AgregarFormaPagoPage());
        }

        /// <summary>
        /// Task que obtiene las formas de pago
        /// </summary>
        /// <returns>Task</returns>
        public async Task ObtenerFormasPagoAsync()
        {
            // Here the Busy scope encloses the try, so the alerts in the catch blocks are shown
            // while the scope is still open.
            using (new Busy(this))
            {
                try
                {
                    var response = await formaPagoService.ObtenerFormasPagoAsync(Settings.GuidCliente, CancellationToken);

                    // A null response or null Datos leaves the current list untouched; otherwise
                    // its contents are replaced, not appended to.
                    if (response != null && response.Datos != null)
                    {
                        ListaFormasPago.ClearAndAddRange(response.Datos);
                    }
                }
                catch (ServiceConectivityException ex)
                {
                    await App.NotificationService.MostrarAlertaAsync(AppResources.TituloNotificacion, AppResources.SinConexionRed);
                    return;
                }
                catch (CancelTaskException ex)
                {
                }
                catch (Exception ex)
                {
                    await App.NotificationService.MostrarAlertaAsync(AppResources.TituloNotificacion, ex.Message);
                    return;
                }
            }
        }

        /// <summary>
        /// Task que permite asignar la forma de pago por defecto
        /// </summary>
        /// <param name="opcion">Forma de pago seleccionada</param>
        /// <returns>Task</returns>
        public async Task AsignarFormaPagoDefectoAsync(FormaPagoDTO opcion)
        {
            // Choosing an option already marked default makes no call, and declining the
            // confirmation question also leaves everything unchanged.
            if (!opcion.EsPorDefecto)
            {
                if (await App.NotificationService.MostrarPreguntaAsync(AppResources.TituloNotificacion, AppResources.ConfirmacionCambiarFormaPagoDefecto, AppResources.ConfirmarMensaje, AppResources.CancelarMensaje))
                {
                    using (new Busy(this))
                    {
                        try
                        {
                            var request = new AsignarFormaPagoPorDefectoDTO()
                            {
                                GuidCliente = Settings.GuidCliente,
                                GuidFormaPago = opcion.GuidFormaPago
                            };
                            // Nothing returned by this call is inspected; only an exception skips
                            // the local flag changes that follow.
                            await formaPagoService.AsignarFormaPagoPorDefectoAsync(request, CancellationToken);
                            // The old default is cleared before the new one is set. In the reverse
                            // order, DeseleccionarLista, which takes the first default entry in
                            // list order, could find and clear the option just marked.
                            DeseleccionarLista();
                            opcion.EsPorDefecto = true;
                            await App.NotificationService.MostrarAlertaAsync(AppResources.TituloNotificacion, AppResources.CambioFormaPagoDefecto);
                        }
                        catch (ServiceConectivityException ex)
                        {
                            await App.NotificationService.MostrarAlertaAsync(AppResources.TituloNotificacion, AppResources.SinConexionRed);
                            return;
                        }
                        catch (CancelTaskException ex)
                        {
                        }
                        catch (Exception ex)
                        {
                            await App.NotificationService.MostrarAlertaAsync(AppResources.TituloNotificacion, ex.Message);
                            return;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Task para pagar
        /// </summary>
        /// <returns></returns>
        public async Task PagarAsync()
        {
            using (new Busy(this))
            {
                try
                {
                    // With no saved cards, the else branch sends the user to add one instead of
                    // paying.
                    if (ListaFormasPago != null && ListaFormasPago.Any())
                    {
                        // The card charged is the first entry whose EsPorDefecto is true.
                        var guidFormaPago = ListaFormasPago.Where(x => x.EsPorDefecto).FirstOrDefault().GuidFormaPago;

                        PagarDTO request = new PagarDTO();
                        request.GuidCliente = Settings.GuidCliente;
                        // ConfirmarAsync in SeleccionarPlanReactivarViewModel stores this value
                        // before it pushes SeleccionarFormaPagoReactivarPage.
                        request.GuidTipoPlan = Settings.GuidTipoPlan;
                        request.TipoMovimiento = TipoMovimientoPagar.Tarjeta;
                        // The same card GUID is sent twice, as text in IdentificadorPago and as
                        // GuidFormaPago; the code payment in SeleccionarPlanReactivarViewModel
                        // puts the activation code in IdentificadorPago instead.
                        request.IdentificadorPago = guidFormaPago.ToString();
                        request.GuidFormaPago = guidFormaPago;

                        var response = await clienteService.PagarSevicioAsync(request, CancellationToken);

                        if (response.ProcesoExitoso)
                        {
                            await App.NotificationService.MostrarAlertaAsync(AppResources.TituloNotificacion, AppResources.ReactivacionPlan);

                            // After a successful reactivation the menu is asked to select its
                            // CerrarSesion option; if no action is registered, the
                            // null-conditional call does nothing.
                            MenuViewModel.SeleccionarItemAction?.Invoke((int)MenuOpciones.CerrarSesion);
                        }
                        else
                        {
                            await App.NotificationService.MostrarAlertaAsync(AppResources.TituloNotificacion, response.Mensaje);
                        }
                    }
                    else
                        await App.MasterDetail.Detail.Navigation.PushAsync(new AgregarFormaPagoPage());
                }
                catch (ServiceConectivityException ex)
                {
                    await App.NotificationService.MostrarAlertaAsync(AppResources.TituloNotificacion, AppResources.SinConexionRed);
                    return;
                }
                catch (CancelTaskException ex)
                {
                }
                catch (Exception ex)
                {
                    await App.NotificationService.MostrarAlertaAsync(AppResources.TituloNotificacion, ex.Message);
                    return;
                }
            }
        }

        /// <summary>
        /// Metodo que deselecciona todos los elementos de la lista
        /// </summary>
        public void DeseleccionarLista()
        {
            // Does nothing if no card is marked as default.
            var formaPagoDefecto = ListaFormasPago.Where(x => x.EsPorDefecto).FirstOrDefault();
            if (formaPagoDefecto != null)
                formaPagoDefecto.EsPorDefecto = false;
        }

        /// <summary>
        /// Task que elimina la forma de pago seleccionada
        /// </summary>
        /// <param name="tarjeta">Forma de pago a eliminar</param>
        /// <returns></returns>
        public async Task EliminaFormaPagoAsync(FormaPagoDTO tarjeta)
        {
            using (new Busy(this))
            {
                // The helper returns a bool. Unlike the other tasks here, this one has no
                // try/catch of its own.
                var response = await formasPagoHelper.EliminaFormaPagoAsync(tarjeta, CancellationToken);

                if (response)
                {   
                    // Removes the same instance that was sent in, which keeps the list in step
                    // without reloading it.
                    ListaFormasPago.Remove(tarjeta);
                }
            }
        }
        #endregion

        #region Messaging Center
        public void SubscribeEliminarFormaPago()
        {
            // The handler is keyed by this instance, the FormaPagoView sender type, the
            // FormaPagoDTO argument type and the message key. It stays active until
            // UnsubscribeEliminarFormaPago removes it using the same keys.
            MessagingCenter.Subscribe<FormaPagoView, FormaPagoDTO>(this, AppResources.TipoMessagingCenterEliminarFormaPago, async (sender, value) =>
            {
                await EliminaFormaPagoAsync(value);
            });
        }

        public void UnsubscribeEliminarFormaPago()
        {
            MessagingCenter.Unsubscribe<FormaPagoView, FormaPagoDTO>(this, AppResources.TipoMessagingCenterEliminarFormaPago);
        }
        #endregion
    }
}
