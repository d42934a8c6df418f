/*
 * Contract for managing scales: associating a scale by code, looking scales up by association code
 * or numeric code, listing scales and identifiers, saving, building a default configuration,
 * testing a connection and toggling the active state. Nullable Scale results mean no match.
 */
using MonitorBalanca.Application.DTOs;
using MonitorBalanca.Domain.Entities;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace MonitorBalanca.Application.UseCases
{
    public interface IGerenciarBalancaUseCase
    {
        Task<ScaleMessageDTO> AssociarBalanca(string codigoAssociacao);
        Task<Scale?> ObterBalancaPeloCodigoAssociacao(string code);
        Task<Scale?> ObterBalancaPeloCodigo(int codigo);
        Task<ICollection<Scale>> ListarBalancas();
        Task<ICollection<string>> ListarIdentificadores();
        Task<bool> SaveScaleAsync(Scale scale);
        Scale ObterConfiguracaoPadrao(Scale scale);
        Task<decimal?> TestarConexaoAsync(Scale scale);
        Task<bool> ToggleActiveScaleAsync(string codigoAssociacao, bool? setActive = null);
    }
}
