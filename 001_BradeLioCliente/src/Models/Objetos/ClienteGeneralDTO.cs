using System;

namespace BradeLio.Cliente.Models.Objetos
{
    /// <summary>
    /// The client's profile as the service sends it; an update sends only the fields of its
    /// TipoMovimiento. The Tiene* flags and DireccionCompleta are computed by the server.
    /// </summary>
    public class ClienteGeneralDTO
    {
        public Guid GuidCliente { get; set; }
        public Guid GuidTipoPlan { get; set; }
        public string PrimerNombre { get; set; }
        public string SegundoNombre { get; set; }
        public string ApPaterno { get; set; }
        public string ApMaterno { get; set; }
        public DateTime FechaNacimiento { get; set; }
        public string Rfc { get; set; }
        public string TelefonoCelular { get; set; }
        public string TelefonoCasa { get; set; }
        public string CalleNumero { get; set; }
        public string CodigoPostal { get; set; }
        /// <summary>
        /// Holds the state's Clave from the state catalogue, not its name.
        /// </summary>
        public string Estado { get; set; }
        public string Ciudad { get; set; }
        public string Municipio { get; set; }
        public string Colonia { get; set; }
        public string ClaveOperacion { get; set; }
        public bool EsPorCodigo { get; set; }
        public string CodigoActivacion { get; set; }
        public bool DireccionCompleta { get; set; }
        public bool TieneClaveOperacion { get; set; }
        public bool TieneIdentificaciones { get; set; }
        public bool TieneTarjetas { get; set; }
    }
}
