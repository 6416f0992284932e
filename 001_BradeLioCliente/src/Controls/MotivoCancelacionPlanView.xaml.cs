/*
 * Handles taps on a cancellation-reason row by publishing its bound MotivoCancelacionDTO through
 * MessagingCenter, so a listening subscriber can record which reason was chosen.
 */
using BradeLio.Cliente.Models.Objetos;
using BradeLio.Cliente.Resources;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BradeLio.Cliente.Controls
{
    [XamlCompilation (XamlCompilationOptions.Compile)]
	public partial class MotivoCancelacionPlanView : ContentView
	{
        public MotivoCancelacionPlanView ()
		{
            InitializeComponent ();
		}

        private void MotivoCancelacionTapped(object sender, EventArgs e)
        {
            // A null or differently typed BindingContext sends nothing; subscribers must listen
            // for this view type and the same AppResources message key.
            if(BindingContext is MotivoCancelacionDTO motivoCancelacion)
            {
                MessagingCenter.Send(this, AppResources.TipoMessagingCenterMotivoCancelacionPlan, motivoCancelacion);
            }
        }
    }
}
