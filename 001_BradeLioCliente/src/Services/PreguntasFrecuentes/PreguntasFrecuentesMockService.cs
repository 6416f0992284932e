/*
 * Holds no state or behavior beyond an empty parameterless constructor, and implements no
 * interface.
 */
using BradeLio.Cliente.Contracts;
using BradeLio.Cliente.Models.Objetos;
using BradeLio.Cliente.Models.Services;

namespace BradeLio.Cliente.Services.PreguntasFrecuentes
{
    class PreguntasFrecuentesMockService
    {
        public PreguntasFrecuentesMockService()
        {

        }
    }
}
