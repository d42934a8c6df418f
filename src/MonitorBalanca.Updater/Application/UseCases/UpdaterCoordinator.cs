/*
 * Resolves the newest update manifest by sending the configured default tags to the update center
 * API. It converts only the first returned item with ToManifest, and returns null when the API
 * returns none.
 */
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Options;
using MonitorBalanca.Updater.Application.Abstrations;
using MonitorBalanca.Updater.Application.Configuration;
using MonitorBalanca.Updater.Application.Models;
using MonitorBalanca.Updater.Infrastructure.Http.ApiClient;

namespace MonitorBalanca.Updater.Application.UseCases;

internal sealed class UpdaterCoordinator : IUpdaterCoordinator
{
    private IUpdateCenterApi _api;
    private readonly UpdaterOptions _opt;
    public UpdaterCoordinator(IUpdateCenterApi api, IOptions<UpdaterOptions> opt, ILogger<UpdaterCoordinator> log)
    {
        _api = api;
        _opt = opt.Value;
    }
    public async Task<UpdateManifest?> FetchForMonitorBalancaAsync(CancellationToken ct)
    {
        // The property pattern fails for both a null and an empty array, so either case throws
        // before any API call.
        if (_opt.DefaultTags is not { Length: > 0 })
        {
            throw new ArgumentException("Id da aplicação não informado.");
        }
        var tags = _opt.DefaultTags;

        var data = await _api.GetLastAvailableAsync(tags, ct);
        // FirstOrDefault on an empty list gives null, which becomes a null manifest instead of an
        // exception.
        var deploy = data.FirstOrDefault();
        return deploy is not null ? deploy.ToManifest() : null;
    }

}
