/*
 * Runs plan cancellation. ObtenerMotivosCancelacion fills four fixed reasons. A reason tapped in
 * MotivoCancelacionPlanView arrives through MessagingCenter once SubscribeMotivoCancelacion has
 * run, and AsignarMotivoCancelacion marks it and sets EsValido. CancelarPlanAsync sends the chosen
 * reason's text and DetalleMotivo. On success it stores the Cancelado status locally and selects
 * the Inicio menu item. The page should pair each subscribe with UnsubscribeMotivoCancelacion.
 */
#region Using Directives

using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using BradeLio.Cliente.Controls;
using BradeLio.Cliente.Exceptions;
using BradeLio.Cliente.Helpers;
using BradeLio.Cliente.Helpers.Base;
using BradeLio.Cliente.Models.Enumerators;
using BradeLio.Cliente.Models.Objetos;
using BradeLio.Cliente.Models.Services;
using BradeLio.Cliente.Resources;
using BradeLio.Cliente.Services.Clientes;
using Xamarin.Forms;

#endregion

namespace BradeLio.Cliente.ViewModels
{
	public class CancelarPlanViewModel : BaseViewModel
	{
		#region Fields

		private readonly IClientesService clientesService;

		#endregion

		#region Properties

		public CustomCollection<MotivoCancelacionDTO> ListaMotivosCancelacion
		{
			get;
			set;
		}

		private string detalleMotivo
		{
			get;
			set;
		}
		public string DetalleMotivo
		{
			get
			{
				return detalleMotivo;
			}
			set
			{
				detalleMotivo = value;
				SetPropertyChanged(nameof(DetalleMotivo));
			}
		}

		private bool esValido
		{
			get;
			set;
		}
		public bool EsValido
		{
			get
			{
				return esValido;
			}
			set
			{
				esValido = value;
				SetPropertyChanged(nameof(EsValido));
			}
		}

		private MotivoCancelacionDTO opcionSeleccionada
		{
			get;
			set;
		}
		public MotivoCancelacionDTO OpcionSeleccionada
		{
			get
			{
				return opcionSeleccionada;
			}
			set
			{
				opcionSeleccionada = value;
				SetPropertyChanged(nameof(OpcionSeleccionada));
			}
		}

		#endregion

		#region Constructor

		public CancelarPlanViewModel(IClientesService clientesService)
		{
			// The empty starting reason keeps opcionSeleccionada non-null, so CancelarPlanAsync
			// can read Descripcion even if nothing was chosen.
			OpcionSeleccionada = new MotivoCancelacionDTO();
			ListaMotivosCancelacion = new CustomCollection<MotivoCancelacionDTO>();
			this.clientesService = clientesService;
		}

		#endregion

		#region Methods

		/// <summary>
		/// The list is built from new objects on every call, so earlier Seleccionado marks do not
		/// carry over.
		/// </summary>
		public void ObtenerMotivosCancelacion()
		{
			using (new Busy(this))
			{
				var Lista = new List<MotivoCancelacionDTO>();
				Lista.Add(new MotivoCancelacionDTO
				{
					Id = 1,
					Seleccionado = false,
					Descripcion = "No deseo el servicio"
				});
				Lista.Add(new MotivoCancelacionDTO
				{
					Id = 2,
					Seleccionado = false,
					Descripcion = "No fue lo que esperaba"
				});
				Lista.Add(new MotivoCancelacionDTO
				{
					Id = 3,
					Seleccionado = false,
					Descripcion = "No le encuentro utilidad"
				});
				Lista.Add(new MotivoCancelacionDTO
				{
					Id = 4,
					Seleccionado = false,
					Descripcion = "Otro"
				});
				ListaMotivosCancelacion.ClearAndAddRange(Lista);
			}
		}

		public async Task CancelarPlanAsync()
		{
			using (new Busy(this))
			{
				try
				{
					// The reason is sent as its description text, not its Id.
					var modeloPlataforma = new CancelacionDTO
					{
						GuidCliente = Settings.GuidCliente,
						Detalle = DetalleMotivo,
						Motivo = opcionSeleccionada.Descripcion
					};

					var resultado = await clientesService.CancelarPlanAsync(modeloPlataforma, CancellationToken);
					if (resultado.ProcesoExitoso)
					{
						await App.NotificationService.MostrarAlertaAsync(AppResources.TituloNotificacion, AppResources.CancelacionPlan);
						// The local status changes only after the server reports success.
						Settings.EstadoServicio = (int)ServicioEstados.Cancelado;
						MenuViewModel.SeleccionarItemAction?.Invoke((int)MenuOpciones.Inicio);
					}
					else
					{
						await App.NotificationService.MostrarAlertaAsync(AppResources.TituloNotificacion, resultado.Mensaje);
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

		/// <summary>
		/// Reasons 1 to 3 are always valid. Reason 4 ("Otro") is valid only if DetalleMotivo
		/// already has text when it is chosen. For example, choosing 4 with an empty detail sets
		/// EsValido to false, and typing a detail afterwards does not recompute it here. Any other
		/// Id is invalid.
		/// </summary>
		public void AsignarMotivoCancelacion(MotivoCancelacionDTO motivo)
		{
			switch (motivo.Id)
			{
				case 1:
				case 2:
				case 3:
					EsValido = true;
					break;

				case 4:
					EsValido = !string.IsNullOrEmpty(DetalleMotivo);
					break;

				default:
					EsValido = false;
					break;
			}

			// The old mark is cleared before the new one is set, so when motivo comes from the
			// list it stays the only marked item.
			DeseleccionarLista();
			motivo.Seleccionado = true;
			OpcionSeleccionada = motivo;
		}

		public void DeseleccionarLista()
		{
			// Only the first marked item is cleared, which relies on AsignarMotivoCancelacion
			// keeping at most one marked.
			var seleccionado = ListaMotivosCancelacion.FirstOrDefault(x => x.Seleccionado == true);
			if (seleccionado != null)
				seleccionado.Seleccionado = false;
		}

		public void SubscribeMotivoCancelacion()
		{
			// The subscription is keyed to this instance, and the handler keeps firing until
			// UnsubscribeMotivoCancelacion removes it.
			MessagingCenter.Subscribe<MotivoCancelacionPlanView, MotivoCancelacionDTO>(
				this,
				AppResources.TipoMessagingCenterMotivoCancelacionPlan,
				(sender, value) =>
				{
					AsignarMotivoCancelacion(value);
				});
		}

		public void UnsubscribeMotivoCancelacion()
		{
			MessagingCenter.Unsubscribe<MotivoCancelacionPlanView, MotivoCancelacionDTO>(
				this,
				AppResources.TipoMessagingCenterMotivoCancelacionPlan);
		}

		#endregion
	}
}
