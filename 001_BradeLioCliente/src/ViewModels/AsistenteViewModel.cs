/*
 * Drives a setup wizard screen. ObtenerInformacionClienteAsync fetches the client from the clients
 * service and then calls CargarInformacion. CargarInformacion rebuilds three bound lists: carousel
 * slides, a checklist of profile items marked done or pending, and the ID and card entries, the
 * last filtered by the module string in Settings. Cliente must be loaded before items are tapped,
 * because CargarInformacion and OpcionSeleccionadaTappedAsync read it directly. IniciarCommand
 * shows the carousel once it has slides. FinalizarCommand switches the wizard off and navigates
 * away.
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
using BradeLio.Cliente.Views;
using Xamarin.Forms;

#endregion

namespace BradeLio.Cliente.ViewModels
{
    public class AsistenteViewModel : BaseViewModel
    {
		#region Fields

		/// <summary>
		/// Icon names given to every checklist item, one for the completed state and one for the
		/// pending state.
		/// </summary>
		private const string ICONO_ACTIVO = "icon_check_orange";
		private const string ICONO_INACTIVO = "info_incompleta";

		private readonly IClientesService clientesService;

		#endregion

		#region Properties

		/// <summary>
		/// Backing store for CarouselVisible, whose public setter also raises the change
		/// notification.
		/// </summary>
		private bool carouselVisible
		{
			get;
			set;
		}
		public bool CarouselVisible
		{
			get
			{
				return carouselVisible;
			}
			set
			{
				carouselVisible = value;
				SetPropertyChanged(nameof(CarouselVisible));
			}

		}

		private int carouselItemPosition
		{
			get;
			set;
		}
		public int CarouselItemPosition
		{
			get
			{
				return carouselItemPosition;
			}
			set
			{
				carouselItemPosition = value;
				SetPropertyChanged(nameof(CarouselItemPosition));
			}

		}

		/// <summary>
		/// Each read of the property builds a new Command, so every binding that reads it gets its
		/// own instance.
		/// </summary>
		public ICommand FinalizarCommand
		{
			get
			{
				return new Command(async () => await FinalizarAsistenteAsync());
			}
		}

		public ICommand IniciarCommand
		{
			get
			{
				return new Command(() =>
				{
					// The carousel only appears after CargarInformacion has filled it, so before
					// the data loads the command does nothing.
					if (CarouselLista.Count > 0)
						CarouselVisible = true;
				});
			}
		}

		/// <summary>
		/// The three collections are created once in the constructor and refilled in place with
		/// ClearAndAddRange, so bindings keep the same instances.
		/// </summary>
		public CustomCollection<OpcionMenuDTO> CarouselLista
		{
			get;
			set;
		}

		public CustomCollection<OpcionListaSimple> ConfiguracionLista
		{
			get;
			set;
		}

		public CustomCollection<OpcionListaSimple> TarjetasLista
		{
			get;
			set;
		}

		private ClienteGeneralDTO cliente
		{
			get;
			set;
		}
		public ClienteGeneralDTO Cliente
		{
			get
			{
				return cliente;
			}
			set
			{
				cliente = value;
				SetPropertyChanged(nameof(Cliente));
			}
		}

		#endregion

		#region Constructor

		public AsistenteViewModel(IClientesService clientesService)
		{
			this.clientesService = clientesService;
			CarouselLista = new CustomCollection<OpcionMenuDTO>();
			ConfiguracionLista = new CustomCollection<OpcionListaSimple>();
			TarjetasLista = new CustomCollection<OpcionListaSimple>();
		}

		#endregion

		#region Methods

		public async Task ObtenerInformacionClienteAsync()
		{
			try
			{
				// Busy is held across the fetch and the list building. The Settings updates run
				// only when no exception was thrown first.
				using (new Busy(this))
				{
					Cliente = await clientesService.ObtenerInformacionClienteAsync(Settings.GuidCliente, CancellationToken);
					CargarInformacion();
					// The modified flag is reset because the freshly loaded data is now current.
					Settings.SeModificoInformacionCliente = false;
					Settings.ClaveOperacion = Cliente.ClaveOperacion;
				}
			}
			catch (ServiceConectivityException)
			{
				// Connectivity failures show the no-network text. Cancellations are ignored. Any
				// other error shows its own message.
				await App.NotificationService.MostrarAlertaAsync(AppResources.TituloNotificacion, AppResources.SinConexionRed);
			}
			catch (CancelTaskException) { }
			catch (Exception exp)
			{
				await App.NotificationService.MostrarAlertaAsync(AppResources.TituloNotificacion, exp.Message);
			}
		}

		private void CargarInformacion()
		{
			var ListaCarousel = new System.Collections.Generic.List<OpcionMenuDTO>
			{
				new OpcionMenuDTO
				{
					Id = 0,
					Icono = "icon_asistente_info",
					Descripcion = AppResources.AsistenteCarouselEtiquetaUno
				}
			};

			// Only the Settings side is upper-cased before the ordinal Contains, so the module
			// constants match only if their letters are already upper case.
			if (Settings.ModuloSistemas.ToUpper().Contains(ModulosSistemasPlanes.GuidIdentificaciones) ||
				Settings.ModuloSistemas.ToUpper().Contains(ModulosSistemasPlanes.GuidTarjetas))
			{
				// The wallet slide appears when either module is present. With only the cards
				// module the slide Ids are 0, 1, 2; with neither they are 0, 2.
				ListaCarousel.Add(new OpcionMenuDTO
				{
					Id = 1,
					Icono = "icon_asistente_wallet",
					Descripcion = AppResources.AsistenteCarouselEtiquetaDos
				});
			}
			ListaCarousel.Add(new OpcionMenuDTO
			{
				Id = 2,
				Icono = "icon_asistente_beneficios",
				Descripcion = AppResources.AsistenteCarouselEtiquetaTres
			});

			CarouselLista.ClearAndAddRange(ListaCarousel);

			// Items 1, 4 and 5 are always marked done, and items 2 and 3 follow the client's
			// flags. Ids 1 to 5 match the cases in OpcionSeleccionadaTappedAsync.
			var ListaConfiguracion = new System.Collections.Generic.List<OpcionListaSimple>
			{
				new OpcionListaSimple
				{
					Id = 1,
					Descripcion = "Nombre completo",
					IconActivo = ICONO_ACTIVO,
					IconInactivo = ICONO_INACTIVO,
					Seleccionada = true
				},
				new OpcionListaSimple
				{
					Id = 2,
					Descripcion = "Clave de operación",
					IconActivo = ICONO_ACTIVO,
					IconInactivo = ICONO_INACTIVO,
					Seleccionada = Cliente.TieneClaveOperacion
				},
				new OpcionListaSimple
				{
					Id = 3,
					Descripcion = "Domicilio",
					IconActivo = ICONO_ACTIVO,
					IconInactivo = ICONO_INACTIVO,
					Seleccionada = Cliente.DireccionCompleta
				},
				new OpcionListaSimple
				{
					Id = 4,
					Descripcion = "Cuentas de correo",
					IconActivo = ICONO_ACTIVO,
					IconInactivo = ICONO_INACTIVO,
					Seleccionada = true
				},
				new OpcionListaSimple
				{
					Id = 5,
					Descripcion = "RFC",
					IconActivo = ICONO_ACTIVO,
					IconInactivo = ICONO_INACTIVO,
					Seleccionada = true
				}
			};

			ConfiguracionLista.ClearAndAddRange(ListaConfiguracion);

			// Entries 6 and 7 are added independently, so the list holds zero, one or two items.
			var TarjetasItems = new System.Collections.Generic.List<OpcionListaSimple>();
			if (Settings.ModuloSistemas.ToUpper().Contains(ModulosSistemasPlanes.GuidIdentificaciones))
			{
				TarjetasItems.Add(new OpcionListaSimple
				{
					Id = 6,
					Descripcion = "Identificaciones"
				});
			}
			if (Settings.ModuloSistemas.ToUpper().Contains(ModulosSistemasPlanes.GuidTarjetas))
			{
				TarjetasItems.Add(new OpcionListaSimple
				{
					Id = 7,
					Descripcion = "Tarjetas de crédito y/o débito"
				});
			}

			TarjetasLista.ClearAndAddRange(TarjetasItems);
		}

		private async Task FinalizarAsistenteAsync()
		{
			// The wizard is turned off either way. When the same phone number signs in again it
			// simply pops back; a different number records it and jumps to menu item 0.
			Settings.AsistenteActivo = false;
			if (Settings.UltimoNumeroLogueado == Settings.NumeroTelefono)
			{
				await App.MasterDetail.Detail.Navigation.PopAsync();
			}
			else
			{
				Settings.UltimoNumeroLogueado = Settings.NumeroTelefono;
				MenuViewModel.SeleccionarItemAction?.Invoke((int)MenuOpciones.Inicio);
			}
		}

		/// <summary>
		/// opcion is the tapped item's Id. Values outside 1 to 7 fall through the switch and do
		/// nothing. Cases 1, 3 and 5 hand the loaded Cliente to the new page.
		/// </summary>
		public async Task OpcionSeleccionadaTappedAsync(int opcion)
		{
			switch (opcion)
			{
				case 1:
					await App.MasterDetail.Detail.Navigation.PushAsync(new InformacionPersonalPage(Cliente));
					break;

				case 2:
					// A client that already has an operation key goes to the page that shows it;
					// otherwise the page to create one opens.
					if (Cliente.TieneClaveOperacion)
						await App.MasterDetail.Detail.Navigation.PushAsync(new ClaveOperacionPage());
					else
						await App.MasterDetail.Detail.Navigation.PushAsync(new EditarClaveOperacionPage());
					break;

				case 3:
					await App.MasterDetail.Detail.Navigation.PushAsync(new DomicilioPage(Cliente));
					break;

				case 4:
					await App.MasterDetail.Detail.Navigation.PushAsync(new CuentasCorreoPage());
					break;

				case 5:
					await App.MasterDetail.Detail.Navigation.PushAsync(new ConsultaRFCPage(Cliente));
					break;

				case 6:
					await App.MasterDetail.Detail.Navigation.PushAsync(new IdentificacionesPage());
					break;

				case 7:
					await App.MasterDetail.Detail.Navigation.PushAsync(new TarjetasPage());
					break;
			}
		}

		#endregion
	}
}
