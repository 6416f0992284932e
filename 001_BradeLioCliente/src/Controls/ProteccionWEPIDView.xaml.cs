/*
 * Turns a tap on one menu row into navigation to a customer page. The tap handler reads the option
 * from the row's binding context and passes its Id to a dispatcher. The dispatcher pushes the
 * matching page onto the detail navigation stack of App.MasterDetail. Taps do nothing until
 * Cliente is assigned and the bound object is an OpcionMenuDTO.
 */
using System;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using BradeLio.Cliente.Helpers;
using BradeLio.Cliente.Models.Objetos;
using BradeLio.Cliente.Views;

namespace BradeLio.Cliente.Controls
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class ProteccionWEPIDView : ContentView
	{
        /// <summary>
        /// The code that creates the row must set this. While it is null, every tap is ignored.
        /// Only options 1, 2, 3, 4 and 7 pass it to their page.
        /// </summary>
        public ClienteGeneralDTO Cliente { get; set; }

        public ProteccionWEPIDView()
		{
			InitializeComponent();
		}

        /// <summary>
        /// The XAML wires this to the outer layout's TapGestureRecognizer, so a tap anywhere on the
        /// row lands here. It is async void because event handlers must return void.
        /// </summary>
        private async void OpcionTapped(object sender, EventArgs e)
        {
            if (this.BindingContext is OpcionMenuDTO opcion 
                    && Cliente != null)
            {                
                await OpcionSeleccionadaAsync(opcion.Id);
            }
        }

        /// <summary>
        /// Maps an option Id to a page. For example, Id 4 pushes TelefonosPage with Cliente. An Id
        /// outside 1 to 14 matches no case and does nothing.
        /// </summary>
        private async Task OpcionSeleccionadaAsync(int opcion)
        {
            switch (opcion)
            {                
                case 1:
                    await App.MasterDetail.Detail.Navigation.PushAsync(new InformacionPersonalPage(Cliente));
                    break;
                case 2:
                    await App.MasterDetail.Detail.Navigation.PushAsync(new ConsultarFechaNacimientoPage(Cliente));
                    break;
                case 3:
                    await App.MasterDetail.Detail.Navigation.PushAsync(new DomicilioPage(Cliente));
                    break;
                case 4:
                    await App.MasterDetail.Detail.Navigation.PushAsync(new TelefonosPage(Cliente));
                    break;
                case 5:
                    await App.MasterDetail.Detail.Navigation.PushAsync(new CuentasCorreoPage());
                    break;
                case 6:
                    await App.MasterDetail.Detail.Navigation.PushAsync(new IdentificacionesPage());
                    break;
                case 7:
                    await App.MasterDetail.Detail.Navigation.PushAsync(new ConsultaRFCPage(Cliente));
                    break;
                case 8:
                    await App.MasterDetail.Detail.Navigation.PushAsync(new TarjetasPage());
                    break;
                case 9:
                    await App.MasterDetail.Detail.Navigation.PushAsync(new DatosAccesoPage());
                    break;
                case 10:
                    // If no operation key is stored in Settings (null or empty),
                    // EditarClaveOperacionPage opens. Otherwise ClaveOperacionPage opens.
                    if (String.IsNullOrEmpty(Settings.ClaveOperacion))
                        await App.MasterDetail.Detail.Navigation.PushAsync(new EditarClaveOperacionPage());
                    else
                        await App.MasterDetail.Detail.Navigation.PushAsync(new ClaveOperacionPage());
                    break;
                case 11:
                    await App.MasterDetail.Detail.Navigation.PushAsync(new PagosPage());
                    break;
                case 12:
                    await App.MasterDetail.Detail.Navigation.PushAsync(new PlanesServicioPage());
                    break;
                case 13:
                    await App.MasterDetail.Detail.Navigation.PushAsync(new PoliticasDePrivacidadPage());
                    break;
                case 14:
                    await App.MasterDetail.Detail.Navigation.PushAsync(new TerminosYCondicionesPage());
                    break;
            }
        }
	}
}
