using System.Collections.Generic;

namespace BradeLio.Cliente.Models.Services
{
    /// <summary>
    /// ENTIDAD DE RESULTADO QUE ALMACENA EL ESTATUS DE UNA PETICIÓN Y EL OBJETO QUE REGRESA LA PETICIÓN
    /// </summary>
    /// /// <typeparam name="T">Entidad de Datos que se regresará en la respuesta</typeparam>
    public class ResultadoServicio<T>
    {
        /// <summary>
        /// Bandera para conocer si la petición se envió
        /// </summary>
        public bool Autenticado { get; set; }

        /// <summary>
        /// Bandera para conocer si la petición se realizó con éxito
        /// </summary>
        public bool ProcesoExitoso { get; set; }

        /// <summary>
        /// Mensaje para conocer el mensaje que se le enviará al usuario en caso de que haya un error
        /// </summary>
        public string Mensaje { get; set; }

        /// <summary>
        /// Lista de objetos de la entidad Datos
        /// </summary>
        public List<T> Datos { get; set; }

        /// <summary>
        /// Objeto de la entidad Datos
        /// </summary>
        public T Dato { get; set; }

        /// <summary>
        /// Validaciones de los mensajes que pueden ser devueltos
        /// </summary>
        public BadRequestResponse ModelState { get; set; }

        /// <summary>
        /// Cadena que me representa el token de la respuesta
        /// </summary>
        public string Token { get; set; }

    }
}
