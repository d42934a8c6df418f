/*
 * Reads the default scale identifier and serial settings from the [Balanca] section of config.ini
 * and rereads the file on every Build.
 */
using Microsoft.Extensions.Configuration;
using MonitorBalanca.Core.Entities;

namespace MonitorBalanca.Core.Utils
{
    public class ScaleOptionsBuilder
    {
        private readonly FileConfigLoader _fileLoader;

        public ScaleOptionsBuilder(FileConfigLoader fileLoader)
        {
            _fileLoader = fileLoader;
        }

        // Balança padrão da seção [Balanca] do config.ini
        public (string Identificador, ScaleConfiguration Configuration) Build()
        {
            var balanca = _fileLoader.Load().GetSection("Balanca");
            // A missing identifier becomes an empty string, and a missing or empty section yields
            // a fresh ScaleConfiguration with 9600 baud and 8 data bits.
            return (balanca["Identificador"] ?? "", balanca.Get<ScaleConfiguration>() ?? new ScaleConfiguration());
        }
    }
}
