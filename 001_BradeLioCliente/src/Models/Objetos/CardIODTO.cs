/*
 * Option set for a card-scanning screen, with its defaults fixed in the constructor.
 */
using BradeLio.Cliente.Resources;
using System;

namespace BradeLio.Cliente.Models.Objetos
{
    public class CardIODTO
    {
        public bool RequireExpiry { get; set; }
        public bool RequireCvv { get; set; }
        public bool RequirePostalCode { get; set; }
        public bool ShowPaypalLogo { get; set; }
        public bool HideCardIOLogo { get; set; }
        public bool CollectCardholderName { get; set; }
        public String ScanInstructions { get; set; }
        public String Localization { get; set; }

        /// <summary>
        /// The defaults ask for expiry only, with no CVV, postal code or holder name, and hide both
        /// logos. Localization is left null, and ScanInstructions comes from the localized
        /// resources.
        /// </summary>
        public CardIODTO()
        {
            ShowPaypalLogo = false;
            RequireExpiry = true;
            RequireCvv = false;
            RequirePostalCode = false;
            HideCardIOLogo = true;
            CollectCardholderName = false;
            ScanInstructions = AppResources.EtiquetaEscanearTarjeta;
        }
    }
}
