/*
 * Rejected-request body: a message and validation errors listed per field name.
 */
using System.Collections.Generic;

namespace BradeLio.Cliente.Models.Services
{
    public class BadRequestResponse
    {
        public string Message { get; set; }
        public Dictionary<string, string[]> ModelState { get; set; }
    }
}
