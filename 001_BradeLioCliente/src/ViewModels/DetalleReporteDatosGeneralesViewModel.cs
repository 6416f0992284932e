/*
 * Holds a credit report and its general name data for a view to bind to. Both properties raise
 * change notifications when replaced.
 */
using BradeLio.Cliente.Helpers.Base;
using BradeLio.Cliente.Models.Objetos;

namespace BradeLio.Cliente.ViewModels
{
    public class DetalleReporteDatosGeneralesViewModel : BaseViewModel
    {
        #region Propiedades

        #region Reporte

        /// <summary>
        /// Backing storage for Reporte, null until assigned.
        /// </summary>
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

        #region ReporteDatosGenerales

        /// <summary>
        /// Backing storage for ReporteDatosGenerales, set separately from Reporte.
        /// </summary>
        ReporteCCNombreDTO reporteDatosGenerales { get; set; }

        public ReporteCCNombreDTO ReporteDatosGenerales
        {
            get
            {
                return this.reporteDatosGenerales;
            }
            set
            {
                this.reporteDatosGenerales = value;
                SetPropertyChanged(nameof(ReporteDatosGenerales));
            }
        }

        #endregion

        #endregion

        /// <summary>
        /// Nothing is initialized, so both properties stay null until assigned, and bound views
        /// show nothing for them until then.
        /// </summary>
        public DetalleReporteDatosGeneralesViewModel()
        {
        }
    }
}
