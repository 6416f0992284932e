/*
 * Declares a public class whose only member is an empty constructor.
 */
namespace BradeLio.Cliente.Services.Identificaciones
{
    public class IdentificacionesMockService
    {
        public IdentificacionesMockService()
        {
        }
    }
}
