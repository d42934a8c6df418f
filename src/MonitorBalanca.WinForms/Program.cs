/*
 * Starts the WinForms app: sets up logging, builds configuration and the DI container, then runs
 * the scale list form as the main window. The form is resolved only after
 * `ApplicationConfiguration.Initialize`, because the call to `Run` evaluates its argument at that
 * point.
 */
namespace MonitorBalanca.WinForms
{
    using Microsoft.Extensions.Configuration;
    using Microsoft.Extensions.DependencyInjection;
    using Application.Extensions;
    using Forms;

    static class Program
    {
        /// <summary>
        ///  The main entry point for the application.
        /// </summary>
        [STAThread]
        static void Main()
        {
            // Requests for `System.Threading.Tasks.Extensions` are answered with the core library
            // assembly; any other name returns null and resolution fails as usual.
            AppDomain.CurrentDomain.AssemblyResolve += (_, e) => new System.Reflection.AssemblyName(e.Name).Name == "System.Threading.Tasks.Extensions" ? typeof(object).Assembly : null;
            Core.Utils.Logging.LoggingConfig.AddSerilogConfiguration("monitorbalanca_interface");

            var env = Environment.GetEnvironmentVariable("DOTNET_ENVIRONMENT") ?? "Production";

            // Later sources override earlier ones: `appsettings.json` is required, the environment
            // file is optional, and environment variables win over both.
            var configuration = new ConfigurationBuilder()
                .SetBasePath(AppContext.BaseDirectory)
                .AddJsonFile("appsettings.json", optional: false, reloadOnChange: true)
                .AddJsonFile($"appsettings.{env}.json", optional: true, reloadOnChange: true)
                .AddEnvironmentVariables()
                .Build();

            var services = new ServiceCollection();
            
            services.AddSingleton<IConfiguration>(configuration);

            ConfigureServices(services);

            var provider = services.BuildServiceProvider();

            // To customize application configuration such as set high DPI settings or default font,
            // see https://aka.ms/applicationconfiguration.
            ApplicationConfiguration.Initialize();
            System.Windows.Forms.Application.Run(provider.GetRequiredService<FListaBalancas>());
        }

        private static void ConfigureServices(ServiceCollection services)
        {
            services.LoadAppSettings();
            
            services.AddAppConfiguration();
            services.AddRepositories();
            services.AddApiConfiguration();

            // Singleton, so the one instance passed to `Run` is the same one any other resolution
            // would get.
            services.AddSingleton<FListaBalancas>();
        }
    }
}
