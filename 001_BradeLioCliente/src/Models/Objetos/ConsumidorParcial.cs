/*
 * Bundles a client with the kind of update movement to apply to it.
 */
using BradeLio.Cliente.Models.Enumerators;

namespace BradeLio.Cliente.Models.Objetos
{
    public class ConsumidorParcial
    {
        public TipoMovimientoActualiza TipoMovimiento { get; set; }
        public ClienteGeneralDTO Cliente { get; set; }
        
    }
}
