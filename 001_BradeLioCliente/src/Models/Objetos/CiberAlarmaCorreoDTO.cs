/*
 * One monitored element's check result: what was queried, when, whether it raised an alert, and
 * what kind of element it is.
 */
using BradeLio.Cliente.Models.Enumerators;
using System;

namespace BradeLio.Cliente.Models.Objetos
{
    public class CiberAlarmaCorreoDTO
    {
        public Guid GuidResultado { get; set; }
        public Guid GuidClienteCiberAlarma { get; set; }
        public string ElementoConsultado { get; set; }
        public DateTime FechaCreacion { get; set; }
        public Boolean EsAlertado { get; set; }
        public TipoObjetoMonitoreo TipoElemento { get; set; }
    }
}
