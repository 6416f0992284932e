// Stands in for the Android device: starts the app as the launcher would and shows its screen on the console
// ([pantalla] each page that comes on top, [alerta] each alert) until Ctrl+C or until the app finishes.
// Data folder (the app's saved settings): first argument, else BRADELIO_DATOS, else ./.bradelio-data.
using System;
using System.Linq;

namespace BradeLio.Host
{
    public static class Program
    {
        public static void Main(string[] args)
        {
            var anfitrion = new Anfitrion(args.FirstOrDefault());
            Console.CancelKeyPress += (s, e) =>
            {
                e.Cancel = true;
                anfitrion.Detener();
            };
            anfitrion.Iniciar();
            anfitrion.EsperarFin();
        }
    }
}
