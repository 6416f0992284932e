/*
 * Registration steps in order, numbered 1 to 4; 0 matches no step.
 */
namespace BradeLio.Cliente.Models.Enumerators
{
    public enum EstatusRegistro
    {
        SeleccionarPlan = 1,
        DatosPersonales = 2,
        DatosTarjeta = 3,
        RegistroUltimoPaso = 4
    }
}
