/*
 * Holds the host address and local address that ApiOptionsBuilder fills from settings and
 * config.ini.
 */
namespace MonitorBalanca.Core.Entities
{
    public class ApiOptions
    {
        public string HostAddress { get; set; } = "";
        public string LocalAddress { get; set; } = "";
    }
}
