/*
 * Summary of monitoring matches for one rule and monitored value, with an event count. It also has
 * review and deletion flags, each paired with a nullable date that can stay empty.
 */
using System;

namespace BradeLio.Cliente.Models.Objetos
{
    public class ExposicionResumenCoincidenciaDTO
    {
        public Guid GuidExposicionResumenCoincidencia { get; set; }
        public int IdentificadorRegla { get; set; }
        public DateTime FechaResumen { get; set; }
        public int TotalEventos { get; set; }
        public bool EsRevisado { get; set; }
        public DateTime? FechaReviso { get; set; }
        public bool EsEliminado { get; set; }
        public DateTime? FechaEliminado { get; set; }
        public string ValorMonitoreo { get; set; }
        public Enumerators.TipoObjetoMonitoreo TipoObjetoMonitoreo { get; set; }
    }
}
