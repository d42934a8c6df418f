/*
 * Immutable record describing one available release: tag, zip location and MD5s.
 */
namespace MonitorBalanca.Updater.Application.Models;

internal sealed record UpdateManifest(
    string Tag,
    string ZipUrl,
    string ZipMd5,
    string InstallerFileName,
    string InstallerMd5
);
