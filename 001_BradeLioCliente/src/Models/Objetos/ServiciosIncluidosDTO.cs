/*
 * Services summary: the service state, a validity date, the contracted plan, and two
 * DetalleServiciosDTO lists, one for monitored and one for included services.
 */
using BradeLio.Cliente.Models.Enumerators;
using System;
using System.Collections.Generic;

namespace BradeLio.Cliente.Models.Objetos
{
    public class ServiciosIncluidosDTO
    {
        public ServicioEstados ServicioEstado { get; set; }
        public DateTime VigenciaSericio { get; set; }
        public PlanDTO PlanContratado { get; set; }
        public List<DetalleServiciosDTO> ServiciosMonitoreados { get; set; }
        public List<DetalleServiciosDTO> ServiciosIncluidos { get; set; }
    }
}
