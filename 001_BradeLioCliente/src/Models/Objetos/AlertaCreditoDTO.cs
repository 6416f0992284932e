/*
 * Credit alert record with its type and owning client. Only the read flag calls SetPropertyChanged
 * when it changes.
 */
using System.Runtime.CompilerServices;
using BradeLio.Cliente.Helpers.Base;
using Newtonsoft.Json;

namespace BradeLio.Cliente.Models.Objetos
{
    public class AlertaCreditoDTO: BaseNotify
    {
        public System.Guid GuidAlertaCredito { get; set; }
        public System.Guid GuidTipoAlertasCredito { get; set; }
        public TipoAlertasCreditoDTO TipoAlertasCredito { get; set; }
        public System.Guid GuidCliente { get; set; }
        public ClienteGeneralDTO Cliente { get; set; }
        public System.DateTime FechaAlerta { get; set; }
        public string Descripcion { get; set; }
        public bool EsReportado { get; set; }
        public System.Nullable<System.DateTime> FechaReportado { get; set; }
        /// <summary>
        /// These nullable ids and dates stay null when the payload omits them or sends null.
        /// </summary>
        public System.Nullable<System.Guid> GuidReporteIncidente { get; set; }

        /// <summary>
        /// Private backing, skipped by Json.NET; EsLeido is the member that gets serialized.
        /// </summary>
        private bool esLeido { get; set; }
        public bool EsLeido {
            get { return esLeido; }
            set
            {
                esLeido = value;
                SetPropertyChanged("EsLeido");
            }
        }

    }
}
