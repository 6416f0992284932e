/*
 * Edits a customer's address. The constructor takes the view model from the binding context,
 * copies the DTO's address fields into it and starts loading the state list without waiting for
 * it. BusquedaCpActiva stays false while those fields are filled and is switched on in
 * OnAppearing, so only text the user types can start a postal-code lookup. Completed and unfocus
 * handlers move focus to the next empty field, and leaving the page cancels the view model's
 * tasks.
 */
using System;
using BradeLio.Cliente.Models.Objetos;
using BradeLio.Cliente.ViewModels;
using Xamarin.Forms;
using BradeLio.Cliente.Behaviors;

namespace BradeLio.Cliente.Views
{
	public partial class DomicilioPage : ContentPage
	{
		readonly DomicilioViewModel viewModel;

		public DomicilioPage(ClienteGeneralDTO cliente)
		{
			InitializeComponent();

			// InitializeComponent must run first, because the cast relies on the XAML having set a
			// DomicilioViewModel as BindingContext.
			viewModel = (DomicilioViewModel)BindingContext;

			EstablecerValores(cliente);

			// Not awaited, so the constructor returns before the state list has loaded.
			viewModel.ObtenerEstadosMexicoAsync().ConfigureAwait(false);
		}

		void EstablecerValores(ClienteGeneralDTO cliente)
        {
			EstadosPicker.ItemsSource = viewModel.ListaEstados;
			viewModel.BusquedaCpActiva = false;
			viewModel.Calle = cliente.CalleNumero;
			viewModel.CodigoPostal = cliente.CodigoPostal;
			viewModel.Estado = cliente.Estado;
			viewModel.Ciudad = cliente.Ciudad;
			viewModel.Delegacion = cliente.Municipio;
			viewModel.Colonia = cliente.Colonia;
        }

		async void OnClickGuardar(object sender, EventArgs e)
		{
			await viewModel.GuardarDomicilioAsync();
		}

		protected async override void OnAppearing()
		{
			base.OnAppearing();
			viewModel.BusquedaCpActiva = true;
			await viewModel.RefreshTokenAsync();
		}

		protected override void OnDisappearing()
		{
			base.OnDisappearing();
			// Stops the view model's pending work once the page is no longer shown.
			viewModel.CancelTasks();
		}

		void CalleEntryCompleted(object sender, EventArgs e)
		{
			CodigoPostalEntry.Focus();
		}

		void CodigoPostalEntryCompleted(object sender, EventArgs e)
		{
			// Every check needs a valid postal code. Focus goes to the first empty field among
			// city, municipality and neighborhood, and stays put if all are filled.
			if (CodigoPostalBehavior.IsValid && string.IsNullOrEmpty(CiudadEntry.Text))
			{
				CiudadEntry.Focus();
				return;
			}

			if (CodigoPostalBehavior.IsValid && string.IsNullOrEmpty(MunicipioEntry.Text))
			{
				MunicipioEntry.Focus();
				return;
			}

			if (CodigoPostalBehavior.IsValid && string.IsNullOrEmpty(ColoniaEntry.Text))
            {
				ColoniaEntry.Focus();
			}
		}

		void EstadosPickerUnfocused(object sender, FocusEventArgs e)
		{
			CiudadEntry.Focus();
		}

		void CiudadEntryCompleted(object sender, EventArgs e)
		{
			if (string.IsNullOrEmpty(MunicipioEntry.Text))
			{
				MunicipioEntry.Focus();
				return;
			}

			if (string.IsNullOrEmpty(ColoniaEntry.Text))
			{
				ColoniaEntry.Focus();
			}
		}

		void MunicipioEntryCompleted(object sender, EventArgs e)
		{
			ColoniaEntry.Focus();
		}

		async void CodigoPostalEntryTextChanged(object sender, TextChangedEventArgs e)
		{
			var entry = sender as Entry;
			// Typing "0600" does nothing. The fifth character makes the length 5 and starts the
			// lookup, unless BusquedaCpActiva is false.
			if (entry != null && !string.IsNullOrEmpty(entry.Text) && viewModel != null && entry.Text.Length == 5 && viewModel.BusquedaCpActiva)
			{
				await viewModel.ObtenerUbicacionPorCpAsync();
			}
		}
	}
}
