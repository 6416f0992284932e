/*
 * Holds summary figures for debt analysis charts. CreditoMasAntiguo is nullable so it can be
 * absent, and amounts use float rather than decimal.
 */
using System;

namespace BradeLio.Cliente.Models.Objetos
{
    public class DatosGraficasDTO
    {
        public int CreditosAbiertos { get; set; }
        public DateTime? CreditoMasAntiguo { get; set; }
        public float MontoMayor { get; set; }
        public float TotalVigente { get; set; }
        public float TotalAtras { get; set; }
        public float MontoAprobado { get; set; }
        public float SaldoActual { get; set; }
    }
}
