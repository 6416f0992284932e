/*
 * Kinds of profile update with explicit values 0 to 7, so reordering the members leaves the values
 * unchanged.
 */
namespace BradeLio.Cliente.Models.Enumerators
{
    public enum TipoMovimientoActualiza
    {
        Datos_Generales = 0,
        Telefono = 1,
        Correo_Principal = 2,
        Correo_Alternativo = 3,
        CambioPlan = 4,
        Direccion = 5,
        RFC = 6,
        Fecha_Nacimiento = 7
    }
}
