/*
 * Offers two ways to bind the "Api" configuration section to ApiSettings: as a directly injected
 * singleton, or through the options pattern.
 */
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using MonitorBalanca.Core.Entities;
using System;

namespace MonitorBalanca.Application.Extensions
{
    public static class AppSettingsConfig
    {
        public static void LoadAppSettings(this IServiceCollection services)
        {
            // Binding runs lazily on first resolution and the result is then cached. A missing
            // section throws at that moment, not at startup.
            services.AddSingleton(sp =>
            {
                var config = sp.GetRequiredService<IConfiguration>();
                var settings = config.GetSection("Api").Get<ApiSettings>();

                return settings ?? throw new InvalidOperationException("Api configuration not found at AppSettings.json file");
            });
        }

        public static void LoadAppSettingsAsIOption(this IServiceCollection services, IConfiguration configuration)
        {
            // Consumers receive IOptions<ApiSettings>. A missing section yields default values
            // instead of an exception.
            services.Configure<ApiSettings>(configuration.GetSection("Api"));
        }
    }
}
