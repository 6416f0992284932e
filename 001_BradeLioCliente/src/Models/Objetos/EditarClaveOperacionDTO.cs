/*
 * Request to change the operation key; GuidUsuario is read from Settings on every access.
 */
using BradeLio.Cliente.Helpers;
using System;

namespace BradeLio.Cliente.Models.Objetos

{
    public class EditarClaveOperacionDTO
    {
        public Guid GuidUsuario { get { return Settings.GuidUsuario; } }
        public string ClaveOperacion { get; set; }
    }
}
