/*
 * Adds a comment text to the claim identified by GuidReportSiniestro.
 */
using System;

namespace BradeLio.Cliente.Models.Objetos
{
    public class SiniestroComentarioDTO
    {
        public Guid GuidReportSiniestro { get; set; }
        public string Comentario { get; set; }
    }
}
