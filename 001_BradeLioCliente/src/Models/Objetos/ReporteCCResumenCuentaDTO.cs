/*
 * Account summary from a credit report for one FrecuenciaPagos value. It holds maximum and average
 * amounts to pay, balances and past-due balances, and each maximum is paired with its date. All
 * amounts are decimal.
 */
using System;

namespace BradeLio.Cliente.Models.Objetos
{
    public class ReporteCCResumenCuentaDTO
    {
        public Guid GuidReporteCCResumenCuenta { get; set; }
        public Guid GuidConsultaReporteCredito { get; set; }
        public string FrecuenciaPagos { get; set; }
        public DateTime FechaMontoPagarMaximo { get; set; }
        public decimal MontoPagarMaximo { get; set; }
        public decimal MontoPagarPromedio { get; set; }
        public DateTime FechaSaldoMaximo { get; set; }
        public decimal SaldoMaximo { get; set; }
        public decimal SaldoPromedio { get; set; }
        public DateTime FechaSaldoVencidoMaximo { get; set; }
        public decimal SaldoVencidoMaximo { get; set; }
        public decimal SaldoVencidoPromedio { get; set; }
    }
}
