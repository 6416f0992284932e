/*
 * Sets up a wallet page from its XAML and gives the identification carousel a template that builds
 * a new IdentificacionView for each item; a static helper makes the same kind of template for
 * TarjetaView.
 */
using BradeLio.Cliente.Controls;
using BradeLio.Cliente.CustomControls;
using BradeLio.Cliente.Global;
using BradeLio.Cliente.Global.Models;
using BradeLio.Cliente.Global.WebService;
using BradeLio.Cliente.Global.WebService.Response;
using BradeLio.Cliente.ViewModels;
using BradeLio.Cliente.Views.Bases;
using BradeLio.Cliente.Views.Ofertas;
using BradeLio.Cliente.Views.Pagos;
using BradeLio.Cliente.Views.Pagos.Pagos;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BradeLio.Cliente.Views {
	[XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MiCarteraPage : ContentPage {
        public MiCarteraPage () {
            InitializeComponent();
            // Must follow InitializeComponent, which assigns the named CarouselIdentificaciones
            // element.
            CarouselIdentificaciones.ItemTemplate = new DataTemplate(() => new IdentificacionView());
        }

        /// <summary>
        /// Each call returns a new template whose factory creates a fresh TarjetaView per item.
        /// </summary>
        private static DataTemplate CrearPlantillaTarjeta () {
            return new DataTemplate(() => new TarjetaView());
        }
    }
}
