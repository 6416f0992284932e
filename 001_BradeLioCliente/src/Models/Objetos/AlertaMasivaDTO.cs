/*
 * Mass notice record with title, description, suggested solution, dates and a notified flag. It is
 * plain data with no change notification.
 */
namespace BradeLio.Cliente.Models.Objetos
{
    public class AlertaMasivaDTO
    {
        public System.Guid GuidNotificacionMasiva { get; set; }
        public int Id { get; set; }
        public System.DateTime Fecha { get; set; }
        public string Titulo { get; set; }
        public string Descripcion { get; set; }
        public string Solucion { get; set; }
        public System.DateTime FechaCreacion { get; set; }
        public bool EsNotificado { get; set; }
    }
}
