/*
 * Turns a tap on the card into a MessagingCenter message carrying the card's bound item, so
 * subscribers elsewhere can handle it.
 */
using BradeLio.Cliente.Models.Objetos;
using BradeLio.Cliente.Resources;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BradeLio.Cliente.Controls
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TarjetaView : ContentView
    {
        public TarjetaView()
        {
            InitializeComponent();
        }

        private void TarjetaTapped(object sender, EventArgs e)
        {
            // The as cast yields null for any other binding context, so nothing is sent then.
            var contenidoCartera = (BindingContext as ContenidoCarteraDTO);

            if (contenidoCartera != null)
            {
                // Subscribers must use ContentView as sender type and this same message key, or
                // they never receive it.
                MessagingCenter.Send<ContentView, ContenidoCarteraDTO>(this, AppResources.TipoMessagingCenterContenidoCarteraTapped, contenidoCartera);
            }
        }
    }
}
