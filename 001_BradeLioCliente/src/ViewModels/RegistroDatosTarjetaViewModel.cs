/*
 * Backs the card-data step of registration. It holds the card being entered and passes it,
 * together with the client, to the shared registration helper. Card details can also arrive from a
 * scanner through the "EscaneoCorrecto" message, which the constructor subscribes to.
 */
using BradeLio.Cliente.Exceptions;
using BradeLio.Cliente.Helpers;
using BradeLio.Cliente.Helpers.Base;
using BradeLio.Cliente.Models.Enumerators;
using BradeLio.Cliente.Models.Objetos;
using BradeLio.Cliente.Models.Openpay;
using System;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace BradeLio.Cliente.ViewModels
{
    public class RegistroDatosTarjetaViewModel : BaseViewModel
    {
        #region Properties
        private readonly RegistroHelper registroHelper;

        private EstatusRegistro estatus { get; set; }
        public EstatusRegistro Estatus { get => estatus; set { estatus = value; SetPropertyChanged(nameof(Estatus)); } }

        /// <summary>
        /// A plain auto-property with no change notification, assigned from outside this class
        /// before registering.
        /// </summary>
        public ClienteDTO Cliente { get; set; }

        private Card card { get; set; }
        public Card Card { get => card; set { card = value; SetPropertyChanged(nameof(Card)); } }

        private PlanDTO planSeleccionado { get; set; }
        public PlanDTO PlanSeleccionado { get => planSeleccionado; set { planSeleccionado = value; SetPropertyChanged(nameof(PlanSeleccionado)); } }

        #endregion

        #region Constructor

        public RegistroDatosTarjetaViewModel()
        {
            Estatus = EstatusRegistro.DatosTarjeta;
            registroHelper = ((ServiceLocator)Application.Current.Resources["Locator"]).RegistroHelper;
            // The handler writes into the existing Card instead of replacing it. Card must
            // therefore be non-null when a scan arrives, and the Card setter's change notification
            // is not raised.
            MessagingCenter.Subscribe<CardScanDTO>(this, "EscaneoCorrecto",
                                sender =>
                                {
                                    Card.Number = sender.CardNumber;
                                    Card.ExpirationMonth = sender.ExpirationMonth;
                                    Card.ExpirationYear = sender.ExpirationYear;
                                });
        }

        #endregion

        #region Methods

        public async Task RegistrarTarjetaAsync()
        {
            using (new Busy(this))
            {
                // Card and Cliente go to the helper as they are; the code-based path in the
                // personal-data step passes null as the card instead.
                await registroHelper.RegistrarTarjetaAsync(Card, Cliente, CancellationToken);
            }
        }
        #endregion
    }
}
