using System;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using BradeLio.Cliente.Controls;
using BradeLio.Cliente.Exceptions;
using BradeLio.Cliente.Helpers;
using BradeLio.Cliente.Helpers.Base;
using BradeLio.Cliente.Models.Objetos;
using BradeLio.Cliente.Resources;
using BradeLio.Cliente.Services.FormaPago;
using BradeLio.Cliente.Views;
using Xamarin.Forms;

namespace BradeLio.Cliente.ViewModels
{
    /// <summary>
    /// View model for the list of payment cards; deletion can come from the static action, the
    /// message subscription or a direct call.
    /// </summary>
    public class FormasPagoViewModel : BaseViewModel
    {
        #region Variables
        readonly IFormaPagoService formaPagoService;
        /// <summary>
        /// Taken from the shared "Locator" resource, so Application.Current must exist and hold
        /// that resource when this is constructed.
        /// </summary>
        public readonly FormasPagoHelper formasPagoHelper;

        #endregion

        #region Propiedades
        public CustomCollection<FormaPagoDTO> ListaFormasPago { get; set; }

        /// <summary>
        /// Static, so it points at the most recently constructed instance; a new view model
        /// replaces the delegate of the previous one.
        /// </summary>
        public static Action<FormaPagoDTO> EliminaFormaPagoAction { get; set; }

        public ICommand AgregarFormaPagoCommand => new Command(async () => await AgregarFormaPagoAsync());
        #endregion

        #region Contructores
        public FormasPagoViewModel(IFormaPagoService formaPagoService)
        {
            this.formaPagoService = formaPagoService;
            ListaFormasPago = new CustomCollection<FormaPagoDTO>();
            formasPagoHelper = ((ServiceLocator)Application.Current.Resources["Locator"]).FormasPagoHelper;
            EliminaFormaPagoAction = async (FormaPagoDTO formaPago) => await EliminaFormaPagoAsync(formaPago);
        }
        #endregion

        #region Metodos
        /// <summary>
        /// Realiza la navegacion a la pagina de nuevo formulario para pagos
        /// </summary>
        async Task AgregarFormaPagoAsync()
        {
            await App.MasterDetail.Detail.Navigation.PushAsync(new AgregarFormaPagoPage());
        }

        /// <summary>
        /// Metodo que elimina la forma de pago y la quita de la lista.
        /// </summary>
        public async Task EliminaFormaPagoAsync(FormaPagoDTO tarjeta)
        {
            using (new Busy(this))
            {
                // The card is removed from the list only when the helper reports the delete
                // succeeded; on failure the list is left as it was.
                if (await formasPagoHelper.EliminaFormaPagoAsync(tarjeta, CancellationToken))
                    ListaFormasPago.Remove(tarjeta);
            }
        }

        /// <summary>
        /// Deselecciona la lista de tarjetas.
        /// </summary>
        public void DeseleccionarLista()
        {
            // Only the first card marked as default is cleared; any others keep the flag.
            var tarjetaSelect = ListaFormasPago.Where(x => x.EsPorDefecto == true).FirstOrDefault();
            if (tarjetaSelect != null) { tarjetaSelect.EsPorDefecto = false; }
        }

        /// <summary>
        /// Metodo para suscribir el evento que se lanza al momento de dar click en el icono eliminar.
        /// </summary>
        public void SubscribeEliminarFormaPago()
        {
            MessagingCenter.Subscribe<FormaPagoView, FormaPagoDTO>(this, AppResources.TipoMessagingCenterEliminarFormaPago
                , async (sender, value) =>
                {
                    await EliminaFormaPagoAsync(value);
                });
        }

        /// <summary>
        /// Metodo que deja de escuchar el evento que se lanza al dar click en el icono eliminar.
        /// </summary>
        public void UnsubscribeEliminarFormaPago()
        {
            MessagingCenter.Unsubscribe<FormaPagoView, FormaPagoDTO>(this, AppResources.TipoMessagingCenterEliminarFormaPago);
        }

        #endregion
    }
}
