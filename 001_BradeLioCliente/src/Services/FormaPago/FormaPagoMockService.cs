/*
 * Declares an internal class whose only member is an empty constructor; it keeps no state and
 * sends no requests.
 */
using BradeLio.Cliente.Contracts;
using BradeLio.Cliente.Helpers.Configuracion;
using BradeLio.Cliente.Models.Objetos;
using BradeLio.Cliente.Models.Services;
using Xamarin.Forms;
using BradeLio.Cliente.Helpers;

namespace BradeLio.Cliente.Services.FormaPago
{
    internal class FormaPagoMockService
    {
        public FormaPagoMockService()
        {
        }
    }
}
