/*
 * Xamarin.Forms page that only keeps the card-scan settings passed to its constructor.
 */
using Xamarin.Forms;

namespace BradeLio.Cliente.Controls
{
    public class EscanearTarjeta : ContentPage
    {
        public Models.Objetos.CardIODTO cardIOConfig;

        public EscanearTarjeta(Models.Objetos.CardIODTO config)
        {
            // Stored as given, with no check, so a null config stays null.
            cardIOConfig = config;
        }
    }
}
