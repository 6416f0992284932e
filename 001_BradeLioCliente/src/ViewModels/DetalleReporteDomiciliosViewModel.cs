/*
 * Holds a credit report and its list of addresses for a view to bind to. Reporte raises a change
 * notification when replaced. ListaDomicilios is created empty, and its plain setter raises no
 * notification when it is reassigned.
 */
using BradeLio.Cliente.Controls;
using BradeLio.Cliente.Helpers.Base;
using BradeLio.Cliente.Models.Objetos;

namespace BradeLio.Cliente.ViewModels
{
    public class DetalleReporteDomiciliosViewModel : BaseViewModel
    {
        #region Propiedades

        #region Reporte

        ReporteCreditoDTO reporte { get; set; }

        public ReporteCreditoDTO Reporte
        {
            get
            {
                return this.reporte;
            }
            set
            {
                this.reporte = value;
                SetPropertyChanged(nameof(Reporte));
            }
        }

        #endregion

        public CustomCollection<ReporteCCDomicilioDTO> ListaDomicilios { get; set; }

        #endregion

        #region Constructores

        public DetalleReporteDomiciliosViewModel()
        {
            // Created here so the view can bind to a non-null collection before any addresses are
            // added.
            ListaDomicilios = new CustomCollection<ReporteCCDomicilioDTO>();
        } 

        #endregion
    }
}
