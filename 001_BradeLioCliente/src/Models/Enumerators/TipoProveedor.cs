/*
 * Provider kinds; Visa is 4 and Identificaciones is 3, whatever the declaration order.
 */
namespace BradeLio.Cliente.Models.Enumerators
{
    public enum TipoProveedor
    {
        Circulo_Credito = 0,
        Buro_Credito = 1,
        Mattica = 2,
        Visa = 4,
        Identificaciones = 3
    }
}
