/*
 * Changes the client's plan to PlanDeseado. ConfirmarCambioPlanAsync decides whether the change
 * may be sent. Accounts activated by code go straight ahead; others first need at least one stored
 * payment method, and without one the user is sent to the add payment page. CambiarPlanAsync sends
 * a partial client update of type CambioPlan. On success it alerts the user and selects the logout
 * menu item; on failure it shows the service message.
 */
#region Using Directives

using System;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using BradeLio.Cliente.Controls;
using BradeLio.Cliente.Exceptions;
using BradeLio.Cliente.Helpers;
using BradeLio.Cliente.Helpers.Base;
using BradeLio.Cliente.Models.Enumerators;
using BradeLio.Cliente.Models.Objetos;
using BradeLio.Cliente.Models.Services;
using BradeLio.Cliente.Resources;
using BradeLio.Cliente.Services.Clientes;
using BradeLio.Cliente.Services.FormaPago;
using BradeLio.Cliente.Views;
using Xamarin.Forms;

#endregion

namespace BradeLio.Cliente.ViewModels
{
	public class CambiarPlanViewModel : BaseViewModel
	{
		#region Fields

		private readonly IClientesService clientesService;
		private readonly IFormaPagoService formaPagoService;

		#endregion

		#region Properties

		private PlanDTO planActual
		{
			get;
			set;
		}
		public PlanDTO PlanActual
		{
			get
			{
				return planActual;
			}
			set
			{
				planActual = value;
				SetPropertyChanged(nameof(PlanActual));
			}
		}

		private PlanDTO planDeseado
		{
			get;
			set;
		}
		public PlanDTO PlanDeseado
		{
			get
			{
				return planDeseado;
			}
			set
			{
				planDeseado = value;
				SetPropertyChanged(nameof(PlanDeseado));
			}
		}

		public ICommand ConfirmarCambioPlanCommand
		{
			get
			{
				return new Command(
					async () => await ConfirmarCambioPlanAsync());
			}
		}
		#endregion

		#region Constructor

		public CambiarPlanViewModel(IClientesService clientesService, IFormaPagoService formaPagoService)
		{
			this.clientesService = clientesService;
			this.formaPagoService = formaPagoService;
			// Both plans start as empty DTOs, so bindings never see null before the page assigns
			// real plans.
			PlanActual = new PlanDTO();
			PlanDeseado = new PlanDTO();
		}

		#endregion

		#region Methods

		public async Task ConfirmarCambioPlanAsync()
		{
			// The Busy scope wraps the try, so it stays active until any error alert has been
			// awaited.
			using (new Busy(this))
			{
				try
				{
					// Accounts activated by code skip the payment method check.
					if (Settings.EsPorCodigo)
					{
						await CambiarPlanAsync();
						return;
					}
				
					var datos = await formaPagoService.ObtenerFormasPagoAsync(Settings.GuidCliente, CancellationToken);
					// A null response, a null list and an empty list all count as having no
					// payment method.
					if (datos != null && datos.Datos != null && datos.Datos.Any())
					{
						await CambiarPlanAsync();
					}
					else
					{
						await App.MasterDetail.Detail.Navigation.PushAsync(new AgregarFormaPagoPage());
					}
				}
				catch (ServiceConectivityException)
				{
					await App.NotificationService.MostrarAlertaAsync(AppResources.TituloNotificacion, AppResources.SinConexionRed);
				}
				catch (CancelTaskException) { }
				catch (Exception exp)
				{
					await App.NotificationService.MostrarAlertaAsync(AppResources.TituloNotificacion, exp.Message);
				}
			}
		}

		private async Task CambiarPlanAsync()
		{
			// Only the client Guid and the target plan's Guid are filled in; the movement type
			// tells the service which fields apply.
			var modelo = new ConsumidorParcial
			{
				Cliente = new ClienteGeneralDTO
				{
					GuidCliente = Settings.GuidCliente,
					GuidTipoPlan = planDeseado.GuidTipoPlan
				},
				TipoMovimiento = TipoMovimientoActualiza.CambioPlan
			};

			// Code-activated accounts also send the activation code stored in Settings.
			if (Settings.EsPorCodigo)
			{
				modelo.Cliente.EsPorCodigo = true;
				modelo.Cliente.CodigoActivacion = Settings.CodigoActivacion;
			}

			var resultado = await clientesService.ActualizarInformacionClienteAsync(modelo, CancellationToken);
			if (resultado.ProcesoExitoso)
			{
				await App.NotificationService.MostrarAlertaAsync(AppResources.TituloNotificacion, AppResources.CambioPlan);
				// After a successful change the logout menu item is selected, which ends the
				// session.
				MenuViewModel.SeleccionarItemAction?.Invoke((int)MenuOpciones.CerrarSesion);
			}
			else
			{
				await App.NotificationService.MostrarAlertaAsync(AppResources.TituloNotificacion, resultado.Mensaje);
			}
		}

		#endregion
	}
}
