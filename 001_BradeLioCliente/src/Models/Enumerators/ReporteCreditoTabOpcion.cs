/*
 * Credit report tabs numbered from 1, so 0 matches neither tab.
 */
namespace BradeLio.Cliente.Models.Enumerators
{
    public enum ReporteCreditoTabOpcion
    {
        CirculoCredito = 1,
        BuroCredito
    }
}
