/*
 * Registers AppDbContext to use a SQLite file named balanca.db inside
 * SharedPaths.SharedFolderPath.
 */
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.DependencyInjection;
using MonitorBalanca.Core.Utils;
using MonitorBalanca.Infrastructure.Persistence;
using System.IO;

namespace MonitorBalanca.Application.Extensions
{
    public static class AppConfig
    {
        public static void AddAppConfiguration(this IServiceCollection services)
        {
            // Both the context and its options are scoped, so each DI scope gets its own context
            // instance.
            services.AddDbContext<AppDbContext>((options) =>
            {
                var datasource = Path.Combine(SharedPaths.SharedFolderPath, "balanca.db");
                options.UseSqlite($"Data Source={datasource}");
            },
            ServiceLifetime.Scoped, ServiceLifetime.Scoped);
        }
    }
}
