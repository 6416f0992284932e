/*
 * Plain data holder for one employment entry of the credit report, with no behaviour of its own.
 */
using System;

namespace BradeLio.Cliente.Models.Objetos
{
    /// <summary>
    /// Employment recorded in the report; Index numbers the items in the view.
    /// </summary>
    public class ReporteCCEmpleoDTO
    {
        public string NombreEmpresa { get; set; }
        public string Puesto { get; set; }
        /// <summary>
        /// Decimal, so the monthly salary keeps its exact amount instead of a binary approximation.
        /// </summary>
        public decimal SalarioMensual { get; set; }
        public string Direccion { get; set; }
        public string ColoniaPoblacion { get; set; }
        public string DelegacionMunicipio { get; set; }
        public string Ciudad { get; set; }
        public string Estado { get; set; }
        public string CP { get; set; }
        public string NumeroTelefono { get; set; }
        /// <summary>
        /// Not nullable, so a missing date reads as DateTime.MinValue rather than null.
        /// </summary>
        public DateTime FechaRegistroDomicilio { get; set; }
        public int Index { get; set; }
    }
}
