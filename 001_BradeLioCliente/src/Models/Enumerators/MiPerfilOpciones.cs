/*
 * Profile options numbered implicitly from 1 to 14; inserting a member renumbers everything after
 * it, and 0 matches none.
 */
namespace BradeLio.Cliente.Models.Enumerators
{
    public enum MiPerfilOpciones
    {
        InformacionPersonal = 1,
        FechaNacimiento,
        Domicilio,
        Telefonos,
        Correos,
        Identificaciones,
        Rfc,
        Tarjetas,
        DatosAcceso,
        ClaveOperacion,
        Pagos,
        PlanesServicio,
        PoliticasPrivacidad,
        TerminosCondiciones
    }
}
