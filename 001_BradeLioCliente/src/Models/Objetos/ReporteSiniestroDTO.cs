/*
 * Report of a disagreement about a client's movement, with the reason, the incident text and the
 * alert report type.
 */
using BradeLio.Cliente.Models.Enumerators;
using System;

namespace BradeLio.Cliente.Models.Objetos
{
    public class ReporteSiniestroDTO
    {
        public Guid GuidMovimiento { get; set; }
        public Guid GuidCliente { get; set; }
        public string MotivoInconformidad { get; set; }
        public string Incidente { get; set; }
        public TipoAlertaReporte Tipo { get; set; }
    }
}
