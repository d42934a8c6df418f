/*
 * Registers the outbound API client. ApiOptions is built once, as a singleton, by
 * ApiOptionsBuilder from the ApiSettings service and FileConfigLoader, and the typed IApiBalanca
 * HttpClient reads its base address from those options.
 */
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Options;
using MonitorBalanca.Core.Entities;
using MonitorBalanca.Core.Interfaces;
using MonitorBalanca.Core.Utils;
using MonitorBalanca.Core.Utils.Http;
using MonitorBalanca.Infrastructure.Api;
using System;

namespace MonitorBalanca.Application.Extensions
{
    public static class ApiConfig
    {
        public static void AddApiConfiguration(this IServiceCollection services)
        {

            services.AddSingleton<FileConfigLoader>();

            services.AddSingleton<IOptions<ApiOptions>>(sp =>
            {
                var settings = sp.GetRequiredService<ApiSettings>();
                var fileLoader = sp.GetRequiredService<FileConfigLoader>();
                var builder = new ApiOptionsBuilder(settings, fileLoader);
                var opt = builder.Build();
                return Options.Create(opt);
            });

            // The retry handler is added first, so it wraps the timeout handler and each attempt
            // passes through the timeout. HostAddress must be an absolute URI, or the Uri
            // constructor throws when a client is created.
            services.AddHttpClient<IApiBalanca, ApiBalanca>(
                 (sp, client) =>
                 {
                     var options = sp.GetRequiredService<IOptions<ApiOptions>>().Value;
                     client.BaseAddress = new Uri(options.HostAddress);
                 })
                 .AddPolicyHandler(PollyPolicies.GetRetryPolicy())
                 .AddPolicyHandler(PollyPolicies.GetTimeoutPolicy());
        }
    }
}
