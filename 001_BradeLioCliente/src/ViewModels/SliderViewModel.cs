/*
 * Feeds the start screen's carousel and its two entry buttons. ObtenerSliders fills CarouselLista
 * with five fixed entries whose background colors are read from the application's resource
 * dictionary, so Application.Current resources must be loaded before it runs. The two commands
 * push the registration page or the sign-in page onto the detail navigation stack of
 * App.MasterDetail. Each push is guarded by IsBusy, so a repeated tap during a push does nothing.
 */
using BradeLio.Cliente.Controls;
using BradeLio.Cliente.Helpers.Base;
using BradeLio.Cliente.Models.Objetos;
using BradeLio.Cliente.Views;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;

namespace BradeLio.Cliente.ViewModels
{
    public class SliderViewModel : BaseViewModel
    {
        #region Propiedades
        /// <summary>
        /// Lista de imagenes que se mostraran en el carousel de la ventana principal
        /// </summary>
        public CustomCollection<OpcionMenuDTO> CarouselLista { get; set; }
        #endregion
        #region Comandos
        /// <summary>
        /// Expression-bodied, so each read of the property returns a new Command instance wrapping
        /// the same method.
        /// </summary>
        public ICommand IrRegistroCommand => new Command(async () => await IrRegistroAsync());
        public ICommand IrIngresoCommand => new Command(async () => await IrIngresoAsync());
        #endregion
        #region Atributos
        /// <summary>
        /// Private backing for BordeActivo; writing it directly raises no change notification.
        /// </summary>
        private bool bordeActivo { get; set; }

        public bool BordeActivo
        {
            get => bordeActivo;
            set
            {
                bordeActivo = value;
                SetPropertyChanged(nameof(BordeActivo));
            }
        }
        #endregion
        #region Constructor
        public SliderViewModel() => CarouselLista = new CustomCollection<OpcionMenuDTO>();
        #endregion
        #region Metodos

        /// <summary>
        /// Este metodo es el encargado de cargar las imagens que se ven en slider principal
        /// </summary>
        public void ObtenerSliders()
        {
            //se agregan elementos al carousel   
            var lista = new List<OpcionMenuDTO>
            {
                new OpcionMenuDTO {Id = 0,Icono = "icon_slider_01", ColorFondo =(Color)Application.Current.Resources["ColorBarraNavegacion"]},
                new OpcionMenuDTO {Id = 1, Icono = "icon_slider_02",ColorFondo=(Color)Application.Current.Resources["ColorNaranjaDatalert"]},
                new OpcionMenuDTO {Id = 2, Icono = "icon_slider_03", ColorFondo=(Color)Application.Current.Resources["ColorDescripcionAyuda"]},
                new OpcionMenuDTO {Id = 3, Icono = "icon_slider_04", ColorFondo=(Color)Application.Current.Resources["ColorBarraNavegacion"]},
                new OpcionMenuDTO {Id = 4, Icono = "icon_slider_05", ColorFondo=(Color)Application.Current.Resources["ColorNaranjaDatalert"]}
           };

            // The five entries, with Ids 0 to 4, are handed to ClearAndAddRange in a single call
            // rather than added one by one.
            CarouselLista.ClearAndAddRange(lista);
        }

        /// <summary>
        /// Envia ala pagina de registro
        /// </summary>
        private async Task IrRegistroAsync()
        {
            // IsBusy is set before the await and cleared after it, so a second tap while the page
            // is being pushed finds it true and is ignored.
            if (!IsBusy)
            {
                IsBusy = true;
                await App.MasterDetail.Detail.Navigation.PushAsync(new RegistroSeleccionaPlanPage());
                IsBusy = false;
            }
        }

        /// <summary>
        /// Envia a la vista de ingreso
        /// </summary>
        private async Task IrIngresoAsync()
        {
            if (!IsBusy)
            {
                IsBusy = true;
                await App.MasterDetail.Detail.Navigation.PushAsync(new IngresoPage());
                IsBusy = false;
            }
        }
        #endregion
    }
}
