/*
 * Ticket follow-up states numbered 1 to 3, so an uninitialized value of 0 matches none of them.
 */
namespace BradeLio.Cliente.Models.Enumerators
{
    public enum EstadoSeguimientoTicket
    {
        /// <summary>
        /// Abierto.
        /// </summary>
        ABIERTO = 1,

        /// <summary>
        /// Pendiente.
        /// </summary>
        PENDIENTE = 2,

        /// <summary>
        /// Cerrado.
        /// </summary>
        CERRADO = 3
    }
}
