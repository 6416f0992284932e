/*
 * Adds a card to the client's cards, or edits one (a card that already has a GuidClienteTarjeta):
 * bank, number (fixed when editing), expiry and, for credit cards, the cut-off and payment days and
 * the annual-fee month. The second argument tells whether the page was opened from the wallet;
 * after an edit made elsewhere, the view model also drops the detail page beneath.
 */
using System;
using BradeLio.Cliente.Helpers;
using BradeLio.Cliente.Models.Objetos;
using BradeLio.Cliente.Resources;
using BradeLio.Cliente.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BradeLio.Cliente.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AgregarTarjetaPage : ContentPage
    {
        readonly AgregarTarjetaViewModel viewModel;

        public AgregarTarjetaPage(ContenidoCarteraDTO tarjeta, bool edicion)
        {
            InitializeComponent();

            viewModel = (AgregarTarjetaViewModel)BindingContext;
            viewModel.DesdeCartera = edicion;
            viewModel.EstatusRoboCartera = Settings.EstatusRoboCartera;
            viewModel.EsActualizacion = !Equals(tarjeta.GuidClienteTarjeta, default(Guid));
            viewModel.MesPagoAnualidad = tarjeta.MesAnualidad;

            // An edited card keeps its number, so the number check is skipped and its brand shown.
            LongitudBehaviorTarjeta.EsActualizacion = viewModel.EsActualizacion;
            LongitudBehaviorTarjeta.TipoBrandTarjeta = tarjeta.Brand;
            viewModel.ClienteTarjeta = tarjeta;

            MesAnualidadPicker.SelectedIndex = (tarjeta.MesAnualidad ?? 0) - 1;
            // The days are optional and only asked for credit cards.
            DiaCorteBehavior.IsValid = true;
            DiaPagoBehavior.IsValid = true;

            viewModel.ObtenerBancosAsync().ConfigureAwait(false);
        }

        protected override async void OnAppearing()
        {
            base.OnAppearing();
            await viewModel.RefreshTokenAsync();
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            viewModel.CancelTasks();
        }

        void BancoPickerSelectedIndexChanged(object sender, EventArgs e)
        {
            viewModel.BancoValido = BancoPicker.SelectedItem != null;
        }

        void MesAnualidadPickerSelectedIndexChanged(object sender, EventArgs e)
        {
            viewModel.MesAnualidadCommand.Execute(MesAnualidadPicker.SelectedIndex + 1);
        }

        void OnClickAgregarTarjeta(object sender, EventArgs e)
        {
            viewModel.AgregarTarjetaCommand.Execute(null);
        }

        async void EscanerTapped(object sender, EventArgs e)
        {
            try
            {
                var pagoEscaner = new Controls.EscanearTarjeta(new CardIODTO());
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
    }
}
