/*
 * Declares an internal class whose only member is an empty constructor.
 */
namespace BradeLio.Cliente.Services.CuentasCorreo
{
    internal class CuentasCorreoMockService
    {
        public CuentasCorreoMockService()
        {
        }
    }
}
