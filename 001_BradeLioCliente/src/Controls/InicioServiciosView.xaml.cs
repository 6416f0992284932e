/*
 * Code-behind for a tile whose XAML-wired tap handler publishes the bound service details through
 * MessagingCenter, using the resource string as the message key.
 */
using System;
using BradeLio.Cliente.Models.Objetos;
using BradeLio.Cliente.Resources;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BradeLio.Cliente.Controls
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class InicioServiciosView : ContentView
    {
        public InicioServiciosView()
        {
            InitializeComponent();
        }

        void TapGestureRecognizerTapped(object sender, System.EventArgs e)
        {
            // Taps on a tile bound to anything else, or not bound at all, send nothing.
            var detalle = BindingContext as DetalleServiciosDTO;
            if (detalle != null)
            {
                MessagingCenter.Send(this, AppResources.TipoMessagingCenterVerDetalleServicio, detalle);
            }
        }
    }
}
