using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace BradeLio.Cliente.Helpers
{
    /// <summary>
    /// Shows alerts and yes/no questions on the page that is on screen.
    /// </summary>
    public class Notificacion
    {
        public Task MostrarAlertaAsync(string titulo, string mensaje)
        {
            return PaginaActual().DisplayAlert(titulo, mensaje, "Aceptar");
        }

        /// <summary>
        /// True when the user picks <paramref name="aceptar"/>.
        /// </summary>
        public Task<bool> MostrarPreguntaAsync(string titulo, string mensaje, string aceptar, string cancelar)
        {
            return PaginaActual().DisplayAlert(titulo, mensaje, aceptar, cancelar);
        }

        /// <summary>
        /// The top modal page if any, else the current page of the menu's detail navigation.
        /// </summary>
        static Page PaginaActual()
        {
            Page pagina = Application.Current.MainPage;
            if (pagina is MasterDetailPage masterDetail)
            {
                pagina = masterDetail.Detail;
            }
            if (pagina.Navigation.ModalStack.Count > 0)
            {
                return pagina.Navigation.ModalStack.Last();
            }
            return pagina is NavigationPage navegacion ? navegacion.CurrentPage : pagina;
        }
    }
}
