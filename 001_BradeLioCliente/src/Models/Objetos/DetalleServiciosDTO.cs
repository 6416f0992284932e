/*
 * Describes one service entry with its name, active flag, comment, description and an Orden
 * number.
 */
using BradeLio.Cliente.Models.Enumerators;
using System;

namespace BradeLio.Cliente.Models.Objetos
{
    public class DetalleServiciosDTO
    {
        public Guid GuidServicioModel { get; set; }
        public string NombreServicio { get; set; }
        public bool Activo { get; set; }
        public string Comentario { get; set; }
        public int Orden { get; set; }
        public string Descripcion { get; set; }


    }
}
