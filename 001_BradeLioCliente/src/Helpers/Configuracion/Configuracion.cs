using System.IO;
using BradeLio.Cliente.Models.Configuration;
using Newtonsoft.Json;

namespace BradeLio.Cliente.Helpers.Configuracion
{
    /// <summary>
    /// The app's settings (service addresses, operation templates, validators, cipher values),
    /// read once from the embedded config.json.
    /// </summary>
    public static class Configuracion
    {
        public static ConfigDTO Config { get; } = Cargar();

        static ConfigDTO Cargar()
        {
            using (Stream stream = typeof(Configuracion).Assembly.GetManifestResourceStream("BradeLio.Cliente.config.json"))
            using (var reader = new StreamReader(stream))
            {
                return JsonConvert.DeserializeObject<ConfigDTO>(reader.ReadToEnd());
            }
        }
    }
}
