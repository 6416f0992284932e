/*
 * Shows one payment method and, when EliminarTapped runs, publishes its bound FormaPagoDTO through
 * MessagingCenter; removing it is left to whichever subscriber handles the message.
 */
using BradeLio.Cliente.Models.Objetos;
using BradeLio.Cliente.Resources;
using System;
using Xamarin.Forms;

namespace BradeLio.Cliente.Controls
{
    public partial class FormaPagoView : ContentView
    {
        /// <summary>
        /// Constructor por defecto de <see cref="FormaPagoView"/>.
        /// </summary>
        public FormaPagoView()
        {
            InitializeComponent();
        }

        // =================================================================================================================================
        /// <summary>
        /// Evento invocado al eliminar una forma de pago.
        /// </summary>
        /// <param name="sender">Control en el que se disparó.</param>
        /// <param name="e">Argumentos del evento.</param>
        private void EliminarTapped(object sender, EventArgs e)
        {
            // A binding context that is null or is not a FormaPagoDTO sends nothing.
            var formaPago = BindingContext as FormaPagoDTO;
            if (formaPago != null)
            {
                // To receive this, subscribers must register with this view type as sender, the
                // same message key and a FormaPagoDTO argument.
                MessagingCenter.Send(this, AppResources.TipoMessagingCenterEliminarFormaPago, formaPago);
            }
        }
    }
}
