/*
 * Holds a client object for binding: Cliente raises change notification, while ReferenciaCliente
 * is a plain property that raises none.
 */
using BradeLio.Cliente.Helpers.Base;
using BradeLio.Cliente.Models.Objetos;

namespace BradeLio.Cliente.ViewModels
{
    public class TelefonosViewModel : BaseViewModel
    {
        #region Atributos

        private ClienteGeneralDTO cliente { get; set; }
        public ClienteGeneralDTO ReferenciaCliente { get; set; }


        #endregion
        #region Observable att

        public ClienteGeneralDTO Cliente { get => cliente; set { cliente = value; SetPropertyChanged(nameof(Cliente)); } }

        #endregion
        #region Constructores
        public TelefonosViewModel()
        {
            // Writes the backing field directly, so construction raises no Cliente change
            // notification.
            cliente = new ClienteGeneralDTO();
        }
        #endregion
    }
}
