/*
 * Holds updater settings bound through the options pattern; each property keeps its default when
 * configuration omits it.
 */
namespace MonitorBalanca.Updater.Application.Configuration;

using Microsoft.Extensions.Options;

public class UpdaterOptions
{
    public string BaseUrl { get; init; } = "";

    /// <summary>
    /// UpdaterCoordinator throws when this is null or empty, so the empty default must be
    /// overridden in configuration.
    /// </summary>
    public string[] DefaultTags { get; init; } = Array.Empty<string>();

    public string DownloadRoot { get; init; } = "Updates";

    public string TempRoot { get; init; } = "Temp";

    public string[] ServiceNamesToStop { get; init; } = new[] { "MonitorBalanca.Service" };
    public string[] ProcessesToClose { get; init; } = new[] { "MonitorBalanca.Interface" };

    public string InstallerArgs { get; init; } = "/VERYSILENT /SUPPRESSMSGBOXES /NORESTART /SP- /CLOSEAPPLICATIONS /RESTARTAPPLICATIONS";

    public int CheckIntervalMinutes { get; init; } = 180;

    /// <summary>
    /// Signature checking is off by default, and ExpectedPublisherCN stays null unless configured.
    /// </summary>
    public bool RequireSignature { get; init; } = false;

    public string? ExpectedPublisherCN { get; init; }
}
