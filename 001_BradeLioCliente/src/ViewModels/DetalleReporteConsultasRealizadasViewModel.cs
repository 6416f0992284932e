/*
 * Holds a credit report and the list of inquiries made on it for a detail view to bind to. Reporte
 * raises a change notification when replaced. ListaConsultas starts empty.
 */
using BradeLio.Cliente.Controls;
using BradeLio.Cliente.Helpers.Base;
using BradeLio.Cliente.Models.Objetos;
using BradeLio.Cliente.Views;
using Xamarin.Forms;

namespace BradeLio.Cliente.ViewModels
{
    public class DetalleReporteConsultasRealizadasViewModel : BaseViewModel
    {
        #region Propiedaes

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

        public CustomCollection<ReporteCCConsultaEfectuadaDTO> ListaConsultas { get; set; }

        #endregion

        #region Constructores

        public DetalleReporteConsultasRealizadasViewModel()
        {
            // Creating the collection here lets the view bind to it before any data is added.
            ListaConsultas = new CustomCollection<ReporteCCConsultaEfectuadaDTO>();
        }

        #endregion
    }
}
