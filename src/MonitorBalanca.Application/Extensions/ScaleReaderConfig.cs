/*
 * Registers a factory delegate for AcbrScaleReader instead of the reader itself.
 */
using Microsoft.Extensions.DependencyInjection;
using MonitorBalanca.Core.Utils;
using MonitorBalanca.Infrastructure.AcbrLib;
using System;

namespace MonitorBalanca.Application.Extensions
{
    public static class ScaleReaderConfig
    {
        public static void AddScaleReader(this IServiceCollection services)
        {
            services.AddSingleton<Func<AcbrScaleReader>>(sp =>
            {
                return () =>
                {
                    // Each call creates a fresh reader, so every monitor can own and dispose its
                    // own instance.
                    return new AcbrScaleReader();
                };
            });
        }
    }
}
