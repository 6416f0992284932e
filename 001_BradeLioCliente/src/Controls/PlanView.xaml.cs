/*
 * A plan of the plan list (its BindingContext is a PlanDTO). Tapping the plan selects it through
 * PlanesViewModel; tapping "VER DETALLE" publishes the plan through MessagingCenter, with this view
 * as sender, so the page's view model shows its detail.
 */
using System;
using BradeLio.Cliente.Models.Objetos;
using BradeLio.Cliente.Resources;
using BradeLio.Cliente.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BradeLio.Cliente.Controls
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PlanView : ContentView
    {
        public PlanView()
        {
            InitializeComponent();
        }

        private void PlanTapped(object sender, EventArgs e)
        {
            if (BindingContext is PlanDTO plan)
            {
                PlanesViewModel.SeleccionarPlanAction?.Invoke(plan);
            }
        }

        private void VerDetalleTapped(object sender, EventArgs e)
        {
            if (BindingContext is PlanDTO plan)
            {
                MessagingCenter.Send(this, AppResources.TipoMessagingCenterVerDetallePlan, plan);
            }
        }
    }
}
