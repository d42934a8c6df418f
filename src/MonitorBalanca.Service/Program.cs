/*
 * Entry point of the background service: it sets up Serilog, builds a generic host, registers
 * settings, repositories, API clients, the WebSocket weight sender and MonitorService, and then
 * runs until the host stops.
 */
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Hosting;
using MonitorBalanca.Application.Extensions;
using MonitorBalanca.Application.Services;
using MonitorBalanca.Core.Utils.Logging;
using Serilog;

namespace MonitorBalanca.Service
{
    public static class Program
    {
        public static async Task Main(string[] args)
        {
            LoggingConfig.AddSerilogConfiguration("monitorbalanca_service");

            var builder = Host.CreateApplicationBuilder(args);
            // AddSerilog with no arguments forwards host logging to the static logger configured
            // just above.
            builder.Logging.AddSerilog();
            ConfigureServices(builder.Services);

            await builder.Build().RunAsync();
        }

        public static void ConfigureServices(IServiceCollection services)
        {
            services.LoadAppSettings();
            services.AddAppConfiguration();
            services.AddRepositories();
            services.AddApiConfiguration();
            services.AddWebSocketPesoSender();
            services.AddHostedService<MonitorService>();
        }
    }
}
