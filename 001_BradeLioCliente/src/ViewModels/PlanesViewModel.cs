/*
 * Loads the plan catalogue and tracks which plan is selected, in one of two modes chosen by
 * EsCambioPlan. When changing plans, the current plan is marked Seleccionado and PlanActual, and
 * the user's choice goes in NuevoSeleccionado. For a new subscription, the choice goes in
 * Seleccionado. Activation codes validated by the service select the matching plan at zero cost
 * and record the code in Settings. Selection changes are announced through
 * PlanesView.SeleccionoPlanAction, and loading state is broadcast through MessagingCenter.
 */
using BradeLio.Cliente.Controls;
using BradeLio.Cliente.Exceptions;
using BradeLio.Cliente.Helpers;
using BradeLio.Cliente.Helpers.Base;
using BradeLio.Cliente.Models.Objetos;
using BradeLio.Cliente.Models.Services;
using BradeLio.Cliente.Resources;
using BradeLio.Cliente.Services.Registro;
using System;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace BradeLio.Cliente.ViewModels
{
    public class PlanesViewModel : BaseViewModel
    {
        private readonly IRegistroService registroService;
        /// <summary>
        /// Replaced in place by ObtenerPlanesAsync, so bindings keep the same collection instance.
        /// </summary>
        public CustomCollection<PlanDTO> PlanesLista { get; set; }
        /// <summary>
        /// These are static and are reassigned on every construction, so only the latest instance
        /// is referenced and invoked.
        /// </summary>
        public static Action<PlanDTO> SeleccionarPlanAction { get; set; }
        public static Action DeseleccionarPlanAction { get; set; }

        private string codigoActivacion { get; set; }
        public string CodigoActivacion
        {
            get { return codigoActivacion; }
            set
            {
                codigoActivacion = value;
                SetPropertyChanged(nameof(CodigoActivacion));
            }
        }

        private string nota { get; set; }
        public string Nota
        {
            get { return nota; }
            set
            {
                nota = value;
                SetPropertyChanged(nameof(Nota));
            }
        }

        /// <summary>
        /// Must be set before ObtenerPlanesAsync: it chooses both the service call and which
        /// selection flag the other methods use.
        /// </summary>
        private bool esCambioPlan { get; set; }
        public bool EsCambioPlan
        {
            get { return esCambioPlan; }
            set
            {
                esCambioPlan = value;
                SetPropertyChanged(nameof(EsCambioPlan));
            }
        }

        private bool seleccionarActual { get; set; }
        public bool SeleccionarActual
        {
            get { return seleccionarActual; }
            set
            {
                seleccionarActual = value;
                SetPropertyChanged(nameof(SeleccionarActual));
            }
        }

        private bool esCodigoValido { get; set; }
        public bool EsCodigoValido
        {
            get { return esCodigoValido; }
            set
            {
                esCodigoValido = value;
                SetPropertyChanged(nameof(EsCodigoValido));
            }
        }

        /// <summary>
        /// Assigning the static actions here makes this instance the target of calls from views and
        /// from PlanesServicioViewModel.
        /// </summary>
        public PlanesViewModel(IRegistroService registroService)
        {
            this.registroService = registroService;
            PlanesLista = new CustomCollection<PlanDTO>();
            SeleccionarPlanAction = SeleccionarPlan;
            DeseleccionarPlanAction = DeseleccionarPlan;
        }

        /// <summary>
        /// No exception handling here, so connectivity and cancellation errors reach the caller. A
        /// failed or empty result leaves the current list untouched.
        /// </summary>
        public async Task ObtenerPlanesAsync()
        {
            ResultadoServicio<PlanDTO> resultadosPlanes = null;
            if (EsCambioPlan)
            {
                resultadosPlanes = await registroService.ObtenerPlanesMovilAsync(CancellationToken);
            }
            else
            {
                resultadosPlanes = await registroService.ObtenerPlanesAsync(CancellationToken);
            }

            if (resultadosPlanes.ProcesoExitoso && resultadosPlanes.Datos != null)
            {
                // The current plan is found by matching Settings.GuidTipoPlan; it is marked only
                // in plan-change mode.
                var pActual = resultadosPlanes.Datos.FirstOrDefault(p => p.GuidTipoPlan == Settings.GuidTipoPlan);
                if (pActual != null && EsCambioPlan)
                {
                    pActual.Seleccionado = true;
                    pActual.PlanActual = true;
                    // When Settings.TipoActivacion equals 1, the current plan's displayed cost is
                    // set to zero.
                    if (Settings.TipoActivacion == 1)
                        pActual.Costo = 0.0;
                }
                // Clears the list and then adds the fetched plans, discarding any previous
                // selection flags held by old items.
                PlanesLista.ClearAndAddRange(resultadosPlanes.Datos);
            }
        }

        /// <summary>
        /// Resets the code state in both the view model and Settings, and clears the selection the
        /// code had made.
        /// </summary>
        public void EliminarCodigo()
        {
            EsCodigoValido = false;
            Settings.EsPorCodigo = false;
            DeseleccionarPlan();
            CodigoActivacion = null;
        }

        public async Task ValidarClaveAsync()
        {
            try
            {
                // Every exit path below, including each catch, sends the matching false so the
                // busy overlay is not left on.
                MostrarLoading(true);
                // Clearing first means a rejected code leaves no plan selected.
                DeseleccionarPlan();
                ResultadoServicio<PlanDTO> result = await registroService.ValidarClaveAsync(CodigoActivacion, CancellationToken);

                if (result.ProcesoExitoso && result.Dato != null)
                {
                    // If the validated plan is not in the loaded list, no flags or Settings
                    // change, but the selection callback below still fires with true.
                    var plan = PlanesLista.FirstOrDefault(x => x.GuidTipoPlan == result.Dato.GuidTipoPlan);
                    if (plan != null)
                    {
                        if (EsCambioPlan)
                            plan.NuevoSeleccionado = true;
                        else
                            plan.Seleccionado = true;

                        // A plan unlocked by a code is displayed at zero cost in either mode.
                        plan.Costo = 0.0;
                        Settings.CodigoActivacion = CodigoActivacion;
                        Settings.EsPorCodigo = true;
                        EsCodigoValido = true;
                    }
                    PlanesView.SeleccionoPlanAction?.Invoke(true);
                }
                else
                {
                    // Clears any previously stored code so an earlier valid one is not reused.
                    Settings.CodigoActivacion = string.Empty;
                    Settings.EsPorCodigo = false;
                    await App.NotificationService.MostrarAlertaAsync(AppResources.TituloNotificacion, result.Mensaje);
                }

                MostrarLoading(false);
            }
            catch (ServiceConectivityException e)
            {
                MostrarLoading(false);
                await App.NotificationService.MostrarAlertaAsync(AppResources.TituloNotificacion, AppResources.SinConexionRed);
            }
            catch (CancelTaskException ex)
            {
                MostrarLoading(false);
            }
            catch (Exception e)
            {
                MostrarLoading(false);
                await App.NotificationService.MostrarAlertaAsync(AppResources.TituloNotificacion, e.Message);
            }
        }

        /// <summary>
        /// Clears the earlier selection first, keeping at most one plan selected. In change mode,
        /// picking the current plan or an inactive one sets NuevoSeleccionado to false, so nothing
        /// new ends up chosen.
        /// </summary>
        public void SeleccionarPlan(PlanDTO plan)
        {
            DeseleccionarPlan();
            if (EsCambioPlan)
                plan.NuevoSeleccionado = !plan.Seleccionado && plan.Activo;
            else
                plan.Seleccionado = true;

            // The callback still fires with true even when the change-mode check left no plan
            // newly selected.
            PlanesView.SeleccionoPlanAction?.Invoke(true);
        }

        /// <summary>
        /// Clears only the first flagged plan, which is enough while the single-selection rule
        /// above holds.
        /// </summary>
        private void DeseleccionarPlan()
        {
            if (EsCambioPlan)
            {
                var planSelecccionado = PlanesLista.FirstOrDefault(x => x.NuevoSeleccionado);
                if (planSelecccionado != null)
                    planSelecccionado.NuevoSeleccionado = false;
            }
            else
            {
                var planSelecccionado = PlanesLista.FirstOrDefault(x => x.Seleccionado);
                if (planSelecccionado != null)
                    planSelecccionado.Seleccionado = false;
            }
        }
        /// <summary>
        /// PlanesServicioViewModel subscribes to this message and copies the value into its IsBusy.
        /// </summary>
        public void MostrarLoading(bool isBusy)
        {
            MessagingCenter.Send(this, AppResources.TipoMessagingCenterIsBusy, isBusy);
        }
    }
}
