using Microsoft.Extensions.Configuration;

namespace MonitorBalanca.Core.Utils
{
    public class FileConfigLoader
    {
        // Lê o config.ini da pasta compartilhada; falha quando ele não existe.
        public IConfiguration Load()
        {
            // Builds a fresh configuration on each call, with no caching and no reload on change.
            return new ConfigurationBuilder()
                .AddIniFile(Path.Combine(SharedPaths.SharedFolderPath, "config.ini"), optional: false)
                .Build();
        }
    }
}
