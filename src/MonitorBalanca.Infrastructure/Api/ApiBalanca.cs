/*
 * HTTP client for the scale API on an injected HttpClient; the relative paths depend on the base
 * address that client carries. The association lookup turns status codes into a DTO, null or an
 * exception, while the network-address update folds every failure into false.
 */
using System.Net;
using System.Text;
using System.Text.Json;
using MonitorBalanca.Application.DTOs;
using MonitorBalanca.Core.DTOs;
using MonitorBalanca.Core.Interfaces;

namespace MonitorBalanca.Infrastructure.Api
{
    public class ApiBalanca : IApiBalanca
    {
        private readonly HttpClient _httpClient;

        public ApiBalanca(HttpClient httpClient)
        {
            _httpClient = httpClient;
        }

        // 200: a balança do código; 404: null; 410: o código expirou.
        public async Task<ScaleMessageDTO> AssociarBalanca(string codigoAssociacao)
        {
            // The code is escaped so that slashes or spaces in it stay inside one path segment.
            using var response = await _httpClient.GetAsync($"balancas/associacao/{Uri.EscapeDataString(codigoAssociacao)}");

            // Callers must check for null, since a 404 means that no scale has this code.
            if (response.StatusCode == HttpStatusCode.NotFound)
                return null!;

            if (response.StatusCode == HttpStatusCode.Gone)
                throw new CodigoAssociacaoExpiredException(codigoAssociacao);

            // Any other non-success status throws HttpRequestException.
            response.EnsureSuccessStatusCode();
            // Default serializer options match names case-sensitively, so the JSON keys must match
            // the DTO property names, such as Created_At.
            return JsonSerializer.Deserialize<ScaleMessageDTO>(await response.Content.ReadAsStringAsync())!;
        }

        public async Task<bool> AtualizaIPConexaoRedeAsync(IPConexaoRedeDTO redeDTO)
        {
            // Network errors and timeouts are caught and reported as false, the same as a
            // non-success status.
            try
            {
                using var content = new StringContent(JsonSerializer.Serialize(redeDTO), Encoding.UTF8, "application/json");
                using var response = await _httpClient.PostAsync("balancas/ip-conexao-rede", content);
                return response.IsSuccessStatusCode;
            }
            catch (Exception)
            {
                return false;
            }
        }
    }
}
