/*
 * Contract for the scale API: look up a scale by its association code and report a scale's network
 * address.
 */
using MonitorBalanca.Application.DTOs;
using MonitorBalanca.Core.DTOs;

namespace MonitorBalanca.Core.Interfaces
{
    public interface IApiBalanca
    {
        Task<ScaleMessageDTO> AssociarBalanca(string codigoAssociacao);
        Task<bool> AtualizaIPConexaoRedeAsync(IPConexaoRedeDTO redeDTO);
    }
}
