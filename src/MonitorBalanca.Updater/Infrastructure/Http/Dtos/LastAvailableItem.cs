/*
 * Wire shape of one deploy from the update center: a tag, plus a download URL and MD5 for the zip
 * and a file name and MD5 for the installer; ToManifest turns it into the application's
 * UpdateManifest.
 */
using MonitorBalanca.Updater.Application.Models;

namespace MonitorBalanca.Updater.Infrastructure.Http.Dtos;

internal sealed class LastAvailableItem
{
    public string Tag { get; set; } = "";
    public string ZipUrl { get; set; } = "";
    public string ZipMd5 { get; set; } = "";
    public string InstallerFileName { get; set; } = "";
    public string InstallerMd5 { get; set; } = "";

    public UpdateManifest ToManifest() => new(Tag, ZipUrl, ZipMd5, InstallerFileName, InstallerMd5);
}
