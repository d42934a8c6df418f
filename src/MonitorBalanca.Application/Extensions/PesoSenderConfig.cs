/*
 * Exposes a single WebSocketServerService both as the IPesoSender used to send weights and as a
 * hosted background service.
 */
using Microsoft.Extensions.DependencyInjection;
using MonitorBalanca.Application.Services;
using MonitorBalanca.Core.Interfaces;

namespace MonitorBalanca.Application.Extensions
{
    public static class PesoSenderConfig
    {
        public static void AddWebSocketPesoSender(this IServiceCollection services)
        {
            services.AddSingleton<WebSocketServerService>();
            // Both registrations forward to the singleton, so the sender and the running service
            // are the same object rather than separate instances.
            services.AddSingleton<IPesoSender>(sp => sp.GetRequiredService<WebSocketServerService>());
            services.AddHostedService(sp => sp.GetRequiredService<WebSocketServerService>());
        }
    }
}
