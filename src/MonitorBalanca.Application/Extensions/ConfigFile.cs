/*
 * Seeds the database with one scale built from the configuration file. It only does this when the
 * Scales table is empty, so later runs leave existing rows untouched. The method is marked
 * Obsolete.
 */
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Hosting;
using MonitorBalanca.Core.Utils;
using MonitorBalanca.Domain.Entities;
using MonitorBalanca.Infrastructure.Persistence;
using System;
using System.Linq;
using System.Threading.Tasks;

namespace MonitorBalanca.Application.Extensions
{
    public static class ConfigFile
    {
        [Obsolete("Causa criação de balança sem cadastro na API -- NÂO USAR")]
        public static async Task SaveScaleConfigToDb(IHost app)
        {
            // AppDbContext is registered as scoped, so it is resolved from a created scope.
            // Disposing the scope also disposes the context.
            using var scope = app.Services.CreateScope();
            var configfile = new ScaleOptionsBuilder(scope.ServiceProvider.GetRequiredService<FileConfigLoader>()).Build();
            var dbContext = scope.ServiceProvider.GetRequiredService<AppDbContext>();

            if (!dbContext.Scales.Any())
            {
                // Only Identificador and Configuration are copied from the file options.
                dbContext.Scales.Add(new Scale { Identificador = configfile.Identificador, Configuration = configfile.Configuration });
                dbContext.SaveChanges();
            }
        }
    }
}
