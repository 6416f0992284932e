/*
 * A client's subscription: plan, validity dates, service state, payment attempts, cut-off day and
 * the registration states of the main and alternate mail.
 */
using BradeLio.Cliente.Models.Enumerators;
using System;

namespace BradeLio.Cliente.Models.Objetos
{
    public class ClienteServicioDTO
    {
        public Guid GuidClienteServicio { get; set; }
        public Guid GuidCliente { get; set; }
        public Guid GuidTipoPlan { get; set; }
        public PlanDTO TipoPlan { get; set; }
        public DateTime VigenciaInicial { get; set; }
        public DateTime VigenciaFinal { get; set; }
        public DateTime VigenciaPeriodoExtra { get; set; }
        public ServicioEstados ServicioEstado { get; set; }
        public Int32 IntentosPago { get; set; }
        public Int32 DiaCorte { get; set; }
        public DateTime FechaCambioPlan { get; set; }
        /// <summary>
        /// Only this date is nullable. The non-nullable dates above hold DateTime.MinValue when the
        /// payload leaves them out.
        /// </summary>
        public DateTime? FechaCanceloPlan { get; set; }
        public EstadoRegistroMattica RegistroCorreoPrincipalMat { get; set; }
        public EstadoRegistroMattica RegistroCorreoAlternoMat { get; set; }
    }
}
