using System;

namespace BradeLio.Cliente.Models.Objetos
{
    /// <summary>
    /// A general notification sent to the client; EsNuevo marks it as unread in the list.
    /// </summary>
    public class NotificacionGeneralDTO
    {
        public Guid GuidClienteNotificacion { get; set; }
        public string Mensaje { get; set; }
        public DateTime FechaEnvio { get; set; }
        public bool EsNuevo { get; set; }
    }
}
