/*
 * Backs the plan-selection step of registration. Plan views announce a plan through
 * MessagingCenter, which opens a detail panel through VerDetalle. PlanesViewModel broadcasts its
 * busy state, and this view model copies it into IsBusy. The page pairs SubscribeVerDetallePlan
 * with UnsubscribeVerDetallePlan, and ConfirmarAsync stores the chosen plan in Settings before it
 * pushes the personal-data page.
 */
using BradeLio.Cliente.Exceptions;
using BradeLio.Cliente.Helpers;
using BradeLio.Cliente.Helpers.Base;
using BradeLio.Cliente.Models.Enumerators;
using BradeLio.Cliente.Models.Objetos;
using BradeLio.Cliente.Resources;
using BradeLio.Cliente.Views;
using Newtonsoft.Json;
using System;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace BradeLio.Cliente.ViewModels
{
    public class RegistroSeleccionaPlanViewModel : BaseViewModel
    {
        #region Properties
        private EstatusRegistro estatus { get; set; }
        public EstatusRegistro Estatus { get => estatus; set { estatus = value; SetPropertyChanged(nameof(Estatus)); } }

        private PlanDTO planDetalle { get; set; }
        public PlanDTO PlanDetalle { get => planDetalle; set { planDetalle = value; SetPropertyChanged(nameof(PlanDetalle)); } }

        private bool detalleVisible { get; set; }
        public bool DetalleVisible { get => detalleVisible; set { detalleVisible = value; SetPropertyChanged(nameof(DetalleVisible)); } }

        #endregion

        #region Command
        /// <summary>
        /// Built anew on every read of the property.
        /// </summary>
        public Command OcultarDetalleCommand => new Command(() => OcultarDetalle());
        #endregion

        #region Constructor
        public RegistroSeleccionaPlanViewModel()
        {
            Estatus = EstatusRegistro.SeleccionarPlan;
        }
        #endregion

        #region Métodos
        public async Task ConfirmarAsync(PlanDTO planSeleccionado)
        {
            // The plan type GUID and the whole plan as JSON are both written to Settings before
            // navigation, so they are already in place when the next page is created.
            Settings.GuidTipoPlan = planSeleccionado.GuidTipoPlan;
            Settings.PlanSeleccionado = JsonConvert.SerializeObject(planSeleccionado);
            await App.MasterDetail.Detail.Navigation.PushAsync(new RegistroDatosPersonalesPage());
        }

        /// <summary>
        /// The plan is set before the flag, so the panel already has its data when it becomes
        /// visible; OcultarDetalle clears both in the same order.
        /// </summary>
        public void VerDetalle(PlanDTO plan)
        {
            PlanDetalle = plan;
            DetalleVisible = true;
        }

        public void OcultarDetalle()
        {
            PlanDetalle = null;
            DetalleVisible = false;
        }
        #endregion

        #region MessagingCenter

        public void SubscribeVerDetallePlan()
        {
            // The sender type is part of the subscription, so only PlanView senders with a PlanDTO
            // payload under this resource key reach VerDetalle.
            MessagingCenter.Subscribe<Controls.PlanView, PlanDTO>(this, AppResources.TipoMessagingCenterVerDetallePlan,
               (sender, value) =>
               {
                   VerDetalle(value);
               });
            MessagingCenter.Subscribe<PlanesViewModel, bool>(this, AppResources.TipoMessagingCenterIsBusy,
               (sender, value) =>
               {
                   IsBusy = value;
               });

        }

        /// <summary>
        /// Each call must repeat the sender type, argument type and key of its subscription, or
        /// that subscription is not removed.
        /// </summary>
        public void UnsubscribeVerDetallePlan()
        {
            MessagingCenter.Unsubscribe<Controls.PlanView, PlanDTO>(this, AppResources.TipoMessagingCenterVerDetallePlan);
            MessagingCenter.Unsubscribe<PlanesViewModel, bool>(this, AppResources.TipoMessagingCenterIsBusy);
        }

        #endregion
    }
}
