/*
 * Result of an e-mail check: the monitoring record plus its list of breach entries.
 */
using System.Collections.Generic;
using BradeLio.Cliente.Models.Objetos;

namespace BradeLio.Cliente.Models.Objetos
{
    public class CorreoVerificadoDTO
    {
        public CiberAlarmaCorreoDTO CiberAlarmaResultadoMonitoreo { get; set; }
        public List<CorreoBreacheDTO> ListaResultados { get; set; }
    }
}
