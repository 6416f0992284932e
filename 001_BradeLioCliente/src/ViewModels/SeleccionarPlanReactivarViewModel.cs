/*
 * Confirms the plan a customer picks to reactivate the account, and shows a plan's detail panel.
 * ConfirmarAsync saves the chosen plan in Settings. When Settings.EsPorCodigo is set it pays at
 * once with the stored activation code; otherwise it pushes SeleccionarFormaPagoReactivarPage,
 * where card payment reads the same Settings.GuidTipoPlan. VerDetalle and OcultarDetalle set
 * PlanDetalle and DetalleVisible together. MessagingCenter subscriptions let PlanView open the
 * detail and let PlanesViewModel drive IsBusy.
 */
using BradeLio.Cliente.Controls;
using BradeLio.Cliente.Exceptions;
using BradeLio.Cliente.Helpers.Base;
using BradeLio.Cliente.Models.Enumerators;
using BradeLio.Cliente.Models.Objetos;
using BradeLio.Cliente.Resources;
using BradeLio.Cliente.Services.Clientes;
using BradeLio.Cliente.Views;
using Newtonsoft.Json;
using System;
using System.Threading.Tasks;
using Xamarin.Forms;
using Settings = BradeLio.Cliente.Helpers.Settings;

namespace BradeLio.Cliente.ViewModels
{
    public class SeleccionarPlanReactivarViewModel : BaseViewModel
    {
        #region Properties

        private readonly IClientesService clienteService;

        PlanDTO planDetalle { get; set; }
        public PlanDTO PlanDetalle
        {
            get { return planDetalle; }
            set
            {
                planDetalle = value;
                SetPropertyChanged(nameof(PlanDetalle));
            }
        }

        bool detalleVisible { get; set; }
        public bool DetalleVisible
        {
            get { return detalleVisible; }
            set
            {
                detalleVisible = value;
                SetPropertyChanged(nameof(DetalleVisible));
            }
        }

        #endregion

        #region Commands

        public Command OcultarDetalleCommand
        {
            get { return new Command(() => { OcultarDetalle(); }); }
        }

        #endregion

        #region ctor

        public SeleccionarPlanReactivarViewModel(IClientesService clienteService)
        {
            this.clienteService = clienteService;
        }

        #endregion

        #region Task

        /// <summary>
        /// Metodo que confirma el plan elegido
        /// </summary>
        /// <param name="planSeleccionado">Plan seleccionado</param>
        /// <returns>Task</returns>
        public async Task ConfirmarAsync(PlanDTO planSeleccionado)
        {
            try
            {
                // A null plan only triggers a fixed Spanish alert, and no Settings are written.
                if (planSeleccionado != null)
                {
                    // Both values are stored before branching, so either payment path, here or on
                    // the card selection page, reads the chosen plan from Settings.
                    Settings.GuidTipoPlan = planSeleccionado.GuidTipoPlan;
                    Settings.PlanSeleccionado = JsonConvert.SerializeObject(planSeleccionado);

                    if (Settings.EsPorCodigo)
                    {
                        // Busy covers only the direct code payment; the navigation branch runs
                        // without it.
                        using (new Busy(this))
                        {
                            PagarDTO request = new PagarDTO();

                            request.GuidCliente = Settings.GuidCliente;
                            request.GuidTipoPlan = Settings.GuidTipoPlan;
                            // In a code payment, IdentificadorPago carries
                            // Settings.CodigoActivacion rather than a card GUID.
                            request.TipoMovimiento = TipoMovimientoPagar.Codigo;
                            request.IdentificadorPago = Settings.CodigoActivacion;

                            var response = await clienteService.PagarSevicioAsync(request, CancellationToken);

                            if (response.ProcesoExitoso)
                            {
                                await App.NotificationService.MostrarAlertaAsync(AppResources.TituloNotificacion, AppResources.ReactivacionPlan);
                                 
                                // This is the same follow-up as the card payment in
                                // SeleccionarFormaPagoReactivarViewModel: the menu selects
                                // CerrarSesion if the action is set.
                                MenuViewModel.SeleccionarItemAction?.Invoke((int)MenuOpciones.CerrarSesion);
                            }
                            else
                            {
                                await App.NotificationService.MostrarAlertaAsync(AppResources.TituloNotificacion, response.Mensaje);
                            }
                        }
                    }
                    else
                        await App.MasterDetail.Detail.Navigation.PushAsync(new SeleccionarFormaPagoReactivarPage());
                }
                else
                    await App.NotificationService.MostrarAlertaAsync("Seleccionar plan", "Debe seleccionar un plan");
            }
            catch (ServiceConectivityException ex)
            {
                await App.NotificationService.MostrarAlertaAsync(AppResources.TituloNotificacion, AppResources.SinConexionRed);
            }
            catch (CancelTaskException ex)
            {
            }
            catch (Exception ex)
            {
                await App.NotificationService.MostrarAlertaAsync(AppResources.TituloNotificacion, ex.Message);
            }
        }

        /// <summary>
        /// Metodo que activa la visibilidad de detalle de
        /// plan
        /// </summary>
        /// <param name="plan">Plan seleccionado</param>
        public void VerDetalle(PlanDTO plan)
        {
            PlanDetalle = plan;
            // PlanDetalle is assigned before the panel is shown, so the detail binding already has
            // the plan when it becomes visible.
            DetalleVisible = true;
        }

        /// <summary>
        /// Metodo que desactiva la visibilidad
        /// de detalle de plan
        /// </summary>
        public void OcultarDetalle()
        {
            // The plan is cleared together with hiding the panel, so a hidden panel does not keep
            // the previous plan.
            PlanDetalle = null;
            DetalleVisible = false;
        }

        #endregion

        #region Messaging Center

        /// <summary>
        /// Metodo que permite suscribir el boton de ver detalle de plan
        /// </summary>
        public void SubscribeVerDetallePlan()
        {
            // Registers two handlers in one call; UnsubscribeVerDetallePlan removes both using the
            // same sender types, argument types and message keys.
            MessagingCenter.Subscribe<PlanView, PlanDTO>(this, AppResources.TipoMessagingCenterVerDetallePlan, (sender, value) =>
            {
                VerDetalle(value);
            });

            MessagingCenter.Subscribe<PlanesViewModel, bool>(this, AppResources.TipoMessagingCenterIsBusy, (sender, value) =>
            {
                // Copies the busy flag published by PlanesViewModel, so this screen's busy state
                // follows that view model's messages.
                IsBusy = value;
            });
        }

        /// <summary>
        /// Metodo que cancela la suscripcion del boton de ver
        /// detalle de plan
        /// </summary>
        public void UnsubscribeVerDetallePlan()
        {
            MessagingCenter.Unsubscribe<PlanView, PlanDTO>(this, AppResources.TipoMessagingCenterVerDetallePlan);
            MessagingCenter.Unsubscribe<PlanesViewModel, bool>(this, AppResources.TipoMessagingCenterIsBusy);
        }

        #endregion
    }
}
