/*
 * Sets up the global Serilog logger so that it writes to a daily rolling file in the logs folder
 * under the shared folder.
 */
using Serilog;
using Serilog.Events;

namespace MonitorBalanca.Core.Utils.Logging
{
    public static class LoggingConfig
    {
        public static void AddSerilogConfiguration(string logName)
        {
            // Keeps Debug and above, but only Warning and above from Microsoft sources; the daily
            // roll inserts the date between the trailing hyphen and .log.
            Log.Logger = new LoggerConfiguration()
                .MinimumLevel.Debug()
                .MinimumLevel.Override("Microsoft", LogEventLevel.Warning)
                .WriteTo.File(Path.Combine(SharedPaths.SharedFolderPath, "logs", $"{logName}-.log"), rollingInterval: RollingInterval.Day)
                .CreateLogger();
        }
    }
}
