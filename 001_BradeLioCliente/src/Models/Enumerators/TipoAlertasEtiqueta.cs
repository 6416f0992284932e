/*
 * Static lookup from provider type to its heading text. The strings are read from AppResources
 * once, when the class is first used, so a culture change after that does not alter them.
 */
using BradeLio.Cliente.Resources;
using System.Collections.Generic;

namespace BradeLio.Cliente.Models.Enumerators
{
    /// <summary>
    /// Heading of each provider's group of alert types in the alert filter.
    /// </summary>
    public static class TipoAlertasEtiqueta
    {
        /// <summary>
        /// Only five providers have an entry, so the indexer throws KeyNotFoundException for any
        /// other TipoProveedor. Callers holding an arbitrary provider need TryGetValue.
        /// </summary>
        public static IDictionary<TipoProveedor, string> AlertaEtiqueta { get; } = new Dictionary<TipoProveedor, string>
        {
            { TipoProveedor.Circulo_Credito, AppResources.EtiquetaFiltroAlertaCirculo },
            { TipoProveedor.Buro_Credito, AppResources.EtiquetaFiltroBuroCredito },
            { TipoProveedor.Mattica, AppResources.EtiquetaFiltroAlertaDarkWeb },
            { TipoProveedor.Identificaciones, AppResources.EtiquetaFiltroAlertaRoboExtravio },
            { TipoProveedor.Visa, AppResources.EtiquetaVisa }
        };
    }
}
