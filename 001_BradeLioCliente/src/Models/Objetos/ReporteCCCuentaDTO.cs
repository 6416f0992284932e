/*
 * One credit account from a report, linked to its query by GuidConsultaReporteCredito. It holds
 * grantor, account and credit type codes alongside readable Descripcion counterparts. It also
 * carries payment terms, balances and limits, delinquency data and the payment history.
 */
using System;

namespace BradeLio.Cliente.Models.Objetos
{
    public class ReporteCCCuentaDTO
    {
        public Guid GuidReporteCCCuenta { get; set; }
        public Guid GuidConsultaReporteCredito { get; set; }
        public DateTime FechaActualizacion { get; set; }
        public string RegistroImpugnado { get; set; }
        public string ClaveOtorgante { get; set; }
        public string NombreOtorgante { get; set; }
        public string CuentaActual { get; set; }
        public string TipoResponsabilidad { get; set; }
        public string TipoCuenta { get; set; }
        public string TipoCredito { get; set; }
        public string ClaveUnidadMonetaria { get; set; }
        public int ValorActivoValuacion { get; set; }
        public int NumeroPagos { get; set; }
        public string FrecuenciaPagos { get; set; }
        public decimal MontoPagar { get; set; }
        /// <summary>
        /// These DateTime fields are non-nullable, so a date absent from the data leaves
        /// default(DateTime) rather than null.
        /// </summary>
        public DateTime FechaAperturaCuenta { get; set; }
        public DateTime FechaUltimoPago { get; set; }
        public DateTime FechaUltimaCompra { get; set; }
        public DateTime FechaCierreCuenta { get; set; }
        public DateTime FechaReporte { get; set; }
        public DateTime UltimaFechaSaldoCero { get; set; }
        public string Garantia { get; set; }
        public decimal CreditoMaximo { get; set; }
        public decimal SaldoActual { get; set; }
        public decimal LimiteCredito { get; set; }
        public decimal SaldoVencido { get; set; }
        public int NumeroPagosVencidos { get; set; }
        public string PagoActual { get; set; }
        /// <summary>
        /// The history is a single string, bounded by FechaRecienteHistoricoPagos and
        /// FechaAntiguaHistoricoPagos.
        /// </summary>
        public string HistoricoPagos { get; set; }
        public DateTime FechaRecienteHistoricoPagos { get; set; }
        public DateTime FechaAntiguaHistoricoPagos { get; set; }
        public string ClavePrevencion { get; set; }
        public int TotalPagosReportados { get; set; }
        public int PeorAtraso { get; set; }
        public DateTime FechaPeorAtraso { get; set; }
        /// <summary>
        /// Unlike SaldoVencido, this amount and MontoUltimoPago are strings, so they need parsing
        /// before any arithmetic.
        /// </summary>
        public string SaldoVencidoPeorAtraso { get; set; }
        public DateTime FechaIndicadorReestructura { get; set; }
        public string MontoUltimoPago { get; set; }
        public string IdDomicilio { get; set; }
        public string Servicios { get; set; }
        /// <summary>
        /// These descriptions accompany the code fields TipoResponsabilidad, TipoCuenta,
        /// TipoCredito and FrecuenciaPagos.
        /// </summary>
        public string DescripcionTipoResponsabilidad { get; set; }
        public string DescripcionTipoCuenta { get; set; }
        public string DescripcionTipoCredito { get; set; }
        public string DescripcionFrecuenciaPago { get; set; }
    }
}
