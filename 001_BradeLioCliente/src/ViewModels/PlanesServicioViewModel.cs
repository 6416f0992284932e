/*
 * Drives the plan-detail overlay and the plan-related navigation on the plans screen.
 * SubscribeVerDetallePlan listens for two MessagingCenter messages: detail requests from PlanView,
 * and busy changes broadcast by PlanesViewModel. UnsubscribeVerDetallePlan must be paired with it
 * to stop both. VerDetalle also updates the selection held by the latest PlanesViewModel through
 * its static action before showing the plan.
 */
using BradeLio.Cliente.Controls;
using BradeLio.Cliente.Helpers.Base;
using BradeLio.Cliente.Models.Objetos;
using BradeLio.Cliente.Resources;
using BradeLio.Cliente.Views;
using System;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace BradeLio.Cliente.ViewModels
{
    public class PlanesServicioViewModel : BaseViewModel
    {
        private PlanDTO planDetalle { get; set; }
        public PlanDTO PlanDetalle
        {
            get { return planDetalle; }
            set
            {
                planDetalle = value;
                SetPropertyChanged(nameof(PlanDetalle));
            }
        }

        private bool detalleVisible { get; set; }
        public bool DetalleVisible
        {
            get { return detalleVisible; }
            set
            {
                detalleVisible = value;
                SetPropertyChanged(nameof(DetalleVisible));
            }
        }

        /// <summary>
        /// Both commands are re-created on every get.
        /// </summary>
        public Command OcultarDetalleCommand => new Command(() => OcultarDetalle());
        public Command CancelarServicioCommand => new Command(async () => await CancelarServicioAsync());

        /// <summary>
        /// Before showing details, an active plan that is not the current one becomes the new
        /// selection: the previous NuevoSeleccionado is cleared first, so at most one stays marked.
        /// Inactive or current plans are shown without changing selection.
        /// </summary>
        public void VerDetalle(PlanDTO plan)
        {
            if (!plan.Seleccionado && plan.Activo)
            {
                // The static action points at the most recently constructed PlanesViewModel; if
                // none exists, the null-conditional skips the call.
                PlanesViewModel.DeseleccionarPlanAction?.Invoke();
                plan.NuevoSeleccionado = true;
            }
            PlanDetalle = plan;
            DetalleVisible = true;
        }

        public void OcultarDetalle()
        {
            // Clearing PlanDetalle together with DetalleVisible keeps the overlay from showing a
            // stale plan.
            PlanDetalle = null;
            DetalleVisible = false;
        }

        public void SubscribeVerDetallePlan()
        {
            // Subscribing twice without unsubscribing would register duplicate handlers for the
            // same sender type and message key.
            MessagingCenter.Subscribe<PlanView, PlanDTO>(this, AppResources.TipoMessagingCenterVerDetallePlan, (sender, value) =>
            {
                VerDetalle(value);
            });

            // Mirrors the busy state that PlanesViewModel.MostrarLoading broadcasts.
            MessagingCenter.Subscribe<PlanesViewModel, bool>(this, AppResources.TipoMessagingCenterIsBusy, (sender, value) =>
            {
                IsBusy = value;
            });
        }

        /// <summary>
        /// Removes exactly the two subscriptions registered above, matched by sender type and
        /// message key.
        /// </summary>
        public void UnsubscribeVerDetallePlan()
        {
            MessagingCenter.Unsubscribe<PlanView, PlanDTO>(this, AppResources.TipoMessagingCenterVerDetallePlan);
            MessagingCenter.Unsubscribe<PlanesViewModel, bool>(this, AppResources.TipoMessagingCenterIsBusy);
        }

        private async Task CancelarServicioAsync()
        {
            await App.MasterDetail.Detail.Navigation.PushAsync(new CancelarPlanPage());
        }

        public async Task IrCambiarPlanAsync(PlanDTO planActual, PlanDTO planDeseado)
        {
            // If either plan is missing, the call returns without navigating.
            if (planActual != null && planDeseado != null)
            {
                await App.MasterDetail.Detail.Navigation.PushAsync(new CambiarPlanPage(planActual, planDeseado));
            }
        }
    }
}
