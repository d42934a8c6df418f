/*
 * Abstracts the update center HTTP call that returns the latest available items for a set of tag
 * ids.
 */
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

using MonitorBalanca.Updater.Infrastructure.Http.Dtos;

namespace MonitorBalanca.Updater.Infrastructure.Http.ApiClient;

internal interface IUpdateCenterApi
{
    Task<List<LastAvailableItem>> GetLastAvailableAsync(
        IEnumerable<string> tagIds,
        CancellationToken ct);
}
