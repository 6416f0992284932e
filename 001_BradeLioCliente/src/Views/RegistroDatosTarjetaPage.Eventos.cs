/*
 * The part of RegistroDatosTarjetaPage that its code-built InitializeComponent relies on: the
 * named fields it assigns, the constructor taking the client collected in step 2, and the
 * handlers, which move the focus along the card form, open the scanner and pay.
 */
using System;
using BradeLio.Cliente.Behaviors;
using BradeLio.Cliente.Helpers;
using BradeLio.Cliente.Models.Objetos;
using BradeLio.Cliente.Models.Openpay;
using BradeLio.Cliente.Resources;
using BradeLio.Cliente.ViewModels;
using Newtonsoft.Json;
using Xamarin.Forms;

namespace BradeLio.Cliente.Views
{
    public partial class RegistroDatosTarjetaPage
    {
        private Label ErrorMensajeNombreCliente;
        private Label ErrorMensajeNumeroTarjeta;
        private Label ErrorMensajeMes;
        private Label ErrorMensajeAnio;
        private Label ErrorMensajeCVV;
        private Entry NombreEntry;
        private Entry NumeroTarjetaEntry;
        private Entry MesEntry;
        private Entry AnioEntry;
        private Entry CvvEntry;
        private Image ImagenTarjetaMostrar;
        private LongitudBehavior LongitudBehaviorNombreCliente;
        private NumeroTarjetaBehavior LongitudBehaviorTarjeta;
        private LongitudBehavior LongitudBehaviorMes;
        private LongitudBehavior LongitudBehaviorAnio;
        private LongitudBehavior LongitudBehaviorCVV;

        readonly RegistroDatosTarjetaViewModel viewModel;

        /// <summary>
        /// Takes the client collected in step 2; the plan is the one saved when it was chosen.
        /// </summary>
        public RegistroDatosTarjetaPage(ClienteDTO cliente) : this()
        {
            viewModel = (RegistroDatosTarjetaViewModel)BindingContext;
            viewModel.Cliente = cliente;
            viewModel.Card = new Card();
            viewModel.PlanSeleccionado = JsonConvert.DeserializeObject<PlanDTO>(Settings.PlanSeleccionado);
        }

        void NombreEntryCompleted(object sender, EventArgs e)
        {
            NumeroTarjetaEntry.Focus();
        }

        void NumeroTarjetaEntryCompleted(object sender, EventArgs e)
        {
            MesEntry.Focus();
        }

        void MesEntryCompleted(object sender, EventArgs e)
        {
            AnioEntry.Focus();
        }

        void AnioEntryCompleted(object sender, EventArgs e)
        {
            CvvEntry.Focus();
        }

        /// <summary>
        /// The scan result comes back through the "EscaneoCorrecto" message the view model
        /// subscribes to.
        /// </summary>
        async void EscanerTapped(object sender, EventArgs e)
        {
            try
            {
                CardIODTO cardIO = new CardIODTO();
                Controls.EscanearTarjeta pagoEscaner = new Controls.EscanearTarjeta(cardIO);
                Device.BeginInvokeOnMainThread(async () =>
                {
                    await App.MasterDetail.Detail.Navigation.PushModalAsync(pagoEscaner);
                });
            }
            catch (Exception ex)
            {
                await App.NotificationService.MostrarAlertaAsync(AppResources.TituloNotificacion, ex.Message);
            }
        }

        async void PagarClicked(object sender, EventArgs e)
        {
            await viewModel.RegistrarTarjetaAsync();
        }
    }
}
