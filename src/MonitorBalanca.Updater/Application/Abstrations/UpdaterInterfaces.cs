/*
 * Declares the building blocks of an update run: MD5 hashing, downloading a zip, stopping and
 * restarting services and processes, running an installer, and persisting UpdateState. UpdateState
 * holds the MD5s of the last zip and installer plus an install time, so a stored value can be
 * compared with a new manifest. IUpdatePipeline exposes one RunAsync returning a bool.
 */
namespace MonitorBalanca.Updater.Application.Abstrations;

using System.Threading;
using System.Threading.Tasks;

public sealed class UpdateState
{
    public string? LastZipMd5 { get; set; }
    public string? LastInstallerMd5 { get; set; }
    public DateTime? InstalledAt { get; set; }
}


public interface IHashService
{
    Task<string> GetMd5Async(string filePath, CancellationToken ct);
    Task<bool> VerifyMd5Async(string filePath, string expectedMd5, CancellationToken ct);
}

public interface IFileDownloader
{
    /// <summary>
    /// The MD5 comes back with the path, so it can be checked against the manifest without a
    /// separate GetMd5Async call.
    /// </summary>
    Task<(string zipPath, string zipMd5)> DownloadAsync(string url, IProgress<long>? progress, CancellationToken ct);
}

public interface IServiceManager
{
    /// <summary>
    /// Stopping covers both service names and process names under one timeout, while starting
    /// covers only services.
    /// </summary>
    Task StopTargetsAsync(string[] services, string[] processes, TimeSpan timeout, CancellationToken ct);
    Task StartServicesAsync(string[] services, TimeSpan timeout, CancellationToken ct);
}

public interface IInstallerRunner
{
    Task<int> RunInstallerAsync(string installerPath, string installerArgs, bool requireSignature, string publisherCn, CancellationToken ct);
}

public interface IStateStore
{
    Task<UpdateState> ReadAsync(CancellationToken ct);
    Task WriteAsync(UpdateState state, CancellationToken ct);
}

public interface IUpdatePipeline
{
    Task<bool> RunAsync(CancellationToken ct);
}
