/*
 * Asks the update center for the latest available deploy of each tag through the shared
 * infrastructure ApiClient.
 */
using MonitorBalanca.Updater.Infrastructure.Http.Dtos;
using InfraApiClient = MonitorBalanca.Infrastructure.Api.ApiClient;

namespace MonitorBalanca.Updater.Infrastructure.Http.ApiClient;

internal sealed class UpdateCenterApi : IUpdateCenterApi
{
    private readonly InfraApiClient _apiClient;

    public UpdateCenterApi(InfraApiClient apiClient)
    {
        _apiClient = apiClient;
    }

    public async Task<List<LastAvailableItem>> GetLastAvailableAsync(IEnumerable<string> tagIds, CancellationToken ct)
    {
        // Repeats tagIds once per tag: tags a and b give tagIds=a&tagIds=b, and an empty sequence
        // leaves a bare ? query.
        var query = string.Join("&", tagIds.Select(tag => "tagIds=" + Uri.EscapeDataString(tag)));
        // A null result becomes an empty list, so callers need no null check.
        return await _apiClient.GetAsync<List<LastAvailableItem>>($"deploys/last-available?{query}") ?? new List<LastAvailableItem>();
    }
}
