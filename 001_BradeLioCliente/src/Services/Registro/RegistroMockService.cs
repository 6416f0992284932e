using BradeLio.Cliente.Contracts;
using BradeLio.Cliente.Models.Objetos;
using BradeLio.Cliente.Models.Services;

namespace BradeLio.Cliente.Services.Registro
{
    /// <summary>
    /// Has only an empty constructor and implements no contract.
    /// </summary>
    class RegistroMockService
    {
        public RegistroMockService()
        {

        }
    }
}
