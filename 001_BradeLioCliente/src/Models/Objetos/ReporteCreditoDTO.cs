/*
 * Credit report record for a client. It holds the provider, date, score and reported state, the
 * consult folio, a token and its validity, an attached file reference, and data for the next
 * report.
 */
using BradeLio.Cliente.Helpers.Base;
using BradeLio.Cliente.Models.Enumerators;
using System;

namespace BradeLio.Cliente.Models.Objetos
{
    public class ReporteCreditoDTO: BaseNotify
    {
        public Guid GuidConsultaReporteCredito { get; set; }
        public Guid GuidCliente { get; set; }
        public TipoProveedor TipoProvedor { get; set; }
        public DateTime FechaReporte { get; set; }
        public int Score { get; set; }
        /// <summary>
        /// Backing store; EsReportado raises a change notification on each set so bound views
        /// refresh.
        /// </summary>
        bool esReportado { get; set; }
        public bool EsReportado
        {
            get { return esReportado; }
            set
            {
                esReportado = value;
                SetPropertyChanged("EsReportado");
            }
        }
        public DateTime? FechaReportado { get; set; }
        /// <summary>
        /// This is non-nullable here, unlike in ConsultaReporteCreditoDTO, so it cannot represent a
        /// missing incident as null.
        /// </summary>
        public Guid GuidReporteIncidente { get; set; }
        public string FolioConsultaRCE { get; set; }
        public string Token { get; set; }
        public DateTime? VigenciaToken { get; set; }
        public Guid GuidConsultaReporteCreditoArchivo { get; set; }
        public string Archivo { get; set; }
        public int MesesPrimerConsulta { get; set; }
        public string FechaProximoReporte { get; set; }
        public bool TieneReporteDisponible { get; set; }
    }
}
