/*
 * Combines the API host from the bound ApiSettings with the local address from the
 * Rede:IpConexaoRede key of config.ini into one ApiOptions.
 */
using MonitorBalanca.Core.Entities;

namespace MonitorBalanca.Core.Utils
{
    public class ApiOptionsBuilder
    {
        private readonly ApiSettings _settings;
        private readonly FileConfigLoader _fileLoader;

        public ApiOptionsBuilder(ApiSettings settings, FileConfigLoader fileLoader)
        {
            _settings = settings;
            _fileLoader = fileLoader;
        }

        public ApiOptions Build()
        {
            // Each call rereads config.ini, so edits show up on the next Build; a missing file
            // throws from FileConfigLoader, and a missing key gives an empty string.
            return new ApiOptions
            {
                HostAddress = _settings.HostAddress,
                LocalAddress = _fileLoader.Load()["Rede:IpConexaoRede"] ?? ""
            };
        }
    }
}
