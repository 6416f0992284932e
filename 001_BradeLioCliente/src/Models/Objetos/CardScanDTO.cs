/*
 * Result of a card scan as strings: full and redacted number, CVV, expiry month and year, and
 * holder name.
 */
using System;

namespace BradeLio.Cliente.Models.Objetos
{
    public class CardScanDTO
    {
        public String CardNumber { get; set; }
        public String Cvv { get; set; }
        public String ExpirationMonth { get; set; }
        public String ExpirationYear { get; set; }
        public String RedactedCardNumber { get; set; }
        public String CardHolderName { get; set; }
    }
}
