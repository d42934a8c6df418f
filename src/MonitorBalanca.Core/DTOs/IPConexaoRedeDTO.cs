/*
 * Payload that ApiBalanca serializes to JSON and posts to report a scale's network address.
 */
namespace MonitorBalanca.Core.DTOs
{
    public class IPConexaoRedeDTO
    {
        public string IpConexaoRede { get; set; } = "";
        public string Identificador { get; set; } = "";
        public int CodEmpresa { get; set; }
    }
}
