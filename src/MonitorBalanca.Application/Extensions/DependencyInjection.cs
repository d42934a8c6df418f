/*
 * Registers the scale repository and the scale management use case as scoped services, so there is
 * one instance of each per DI scope.
 */
using Microsoft.Extensions.DependencyInjection;
using MonitorBalanca.Application.UseCases;
using MonitorBalanca.Domain.Interfaces;
using MonitorBalanca.Infrastructure.Repositories;

namespace MonitorBalanca.Application.Extensions
{
    public static class DependencyInjection
    {
        public static void AddRepositories(this IServiceCollection services)
        {
             
            services.AddScoped<IScaleRepository,ScaleRepository>();
            services.AddScoped<IGerenciarBalancaUseCase, GerenciarBalancaUseCase>();

        }
    }
}
