/*
 * Handles taps on an identification-report row by publishing its bound ReporteContenidoCarteraDTO
 * through MessagingCenter, so a listening subscriber can record which reason was chosen.
 */
using BradeLio.Cliente.Models.Objetos;
using BradeLio.Cliente.Resources;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BradeLio.Cliente.Controls
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class MotivoReporteIdentificacionView : ContentView
	{
        public MotivoReporteIdentificacionView ()
		{
            InitializeComponent ();
		}

        private void MotivoReporteTapped(object sender, EventArgs e)
        {
            // Only a ReporteContenidoCarteraDTO context is sent, and a null or other type makes
            // the tap do nothing; subscribers must match this view type and AppResources key.
            if (BindingContext is ReporteContenidoCarteraDTO motivoReporte)
            {
                MessagingCenter.Send(this, AppResources.TipoMessagingCenterMotivoReporteIdentificacion, motivoReporte);
            }
        }
    }
}
