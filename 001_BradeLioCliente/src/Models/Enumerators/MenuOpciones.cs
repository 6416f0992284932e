/*
 * Side menu entries numbered implicitly from 0, so reordering them changes every later value.
 */
namespace BradeLio.Cliente.Models.Enumerators
{
    public enum MenuOpciones
    {
        Inicio = 0,
        Alertas,
        MiCartera,
        Monitoreo,
        ReporteCredito,
        Siniestros,
        MiPerfil,
        Ayuda,
        Fingerprint,
        CerrarSesion
    }
}
