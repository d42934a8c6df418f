/*
 * One-shot console entry for the updater: it builds a host, asks the coordinator for the
 * MonitorBalanca update manifest, prints it or a no-update message, and exits without running the
 * host.
 */
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Hosting;
using MonitorBalanca.Updater.Application.Abstrations;
using MonitorBalanca.Updater.Application.Configuration;
using MonitorBalanca.Updater.Application.UseCases;
using MonitorBalanca.Updater.Infrastructure.Http.ApiClient;
using InfraApiClient = MonitorBalanca.Infrastructure.Api.ApiClient;

namespace MonitorBalanca.Updater;

public static class Program
{
    public static async Task Main(string[] args)
    {
        var builder = Host.CreateApplicationBuilder(args);
        ConfigureServices(builder.Services, builder.Configuration);

        using var host = builder.Build();
        // With CancellationToken.None the fetch is not cancelled from here; it runs until the API
        // answers or fails.
        var manifest = await host.Services.GetRequiredService<IUpdaterCoordinator>().FetchForMonitorBalancaAsync(CancellationToken.None);
        Console.WriteLine(manifest?.ToString() ?? "Nenhuma atualização disponível.");
    }

    public static void ConfigureServices(IServiceCollection services, IConfiguration configuration)
    {
        var updater = configuration.GetSection("Updater");
        services.Configure<UpdaterOptions>(updater);
        // Updater:BaseUrl must be present and must be an absolute URI, or the Uri constructor
        // throws when the named client is created.
        services.AddHttpClient("UpdaterApi", client => client.BaseAddress = new Uri(updater["BaseUrl"]!));
        // The API client, the update-center wrapper and the coordinator are singletons, each built
        // once per process.
        services.AddSingleton<InfraApiClient>();
        services.AddSingleton<IUpdateCenterApi, UpdateCenterApi>();
        services.AddSingleton<IUpdaterCoordinator, UpdaterCoordinator>();
    }
}
