/*
 * Handles taps on the card: the compiled layout routes the frame's tap here, and the bound wallet
 * document is broadcast through MessagingCenter for other screens to react to.
 */
using System;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using BradeLio.Cliente.Models.Enumerators;
using BradeLio.Cliente.Models.Objetos;
using BradeLio.Cliente.Resources;

namespace BradeLio.Cliente.Controls
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class IdentificacionView : ContentView
    {
        public IdentificacionView()
        {
            // Builds the compiled layout and wires the tap handler, so it must run before the view
            // is used.
            InitializeComponent();
        }

        private void IdentificacionTapped(object sender, EventArgs e)
        {
            // A null or non-matching BindingContext makes the tap do nothing; subscribers must use
            // sender type ContentView and this message key.
            if (this.BindingContext is ContenidoCarteraDTO contenido)
                MessagingCenter.Send<ContentView, ContenidoCarteraDTO>(this, AppResources.TipoMessagingCenterContenidoCarteraTapped, contenido);
        }
    }
}
