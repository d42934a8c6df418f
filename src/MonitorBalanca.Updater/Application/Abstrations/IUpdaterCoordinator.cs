/*
 * Declares the contract for fetching the latest MonitorBalanca update manifest.
 */
using MonitorBalanca.Updater.Application.Models;

namespace MonitorBalanca.Updater.Application.Abstrations;

internal interface IUpdaterCoordinator
{
    Task<UpdateManifest?> FetchForMonitorBalancaAsync(CancellationToken ct);
}
