/*
 * Code-behind for a card-entry payment page. It takes its view model from the BindingContext set
 * in XAML and gives it an empty Openpay card. It refreshes a token each time the page appears and
 * cancels the view model's tasks when the page disappears. Completing each entry moves focus to
 * the next field, and tapping the scanner opens a card-scanning page modally.
 */
using BradeLio.Cliente.Models.Objetos;
using BradeLio.Cliente.Resources;
using BradeLio.Cliente.ViewModels;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BradeLio.Cliente.Views
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class AgregarFormaPagoPage : ContentPage
	{
		readonly AgregarFormaPagoViewModel viewModel;

		public AgregarFormaPagoPage()
		{
			InitializeComponent();
			// The cast relies on the XAML having set BindingContext to this view model type; any
			// other type throws here.
			viewModel = (AgregarFormaPagoViewModel)BindingContext;
			viewModel.Tarjeta = new Models.Openpay.Card();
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

		void OnClickAgregarTarjeta(object sender, EventArgs e)
		{
			viewModel.AgregarTarjetaCommand.Execute(null);
		}

		void NombreEntryCompleted(object sender, EventArgs e)
		{
			NumeroEntry.Focus();
		}

		void NumeroEntryCompleted(object sender, EventArgs e)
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

		async void EscanerTapped(object sender, EventArgs e)
		{
			try
			{
				CardIODTO cardIO = new CardIODTO();
				Controls.EscanearTarjeta pagoEscaner = new Controls.EscanearTarjeta(cardIO);
				// Navigation is posted to the UI thread and runs later, so the catch below only
				// covers creating the DTO and the scanner page.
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
