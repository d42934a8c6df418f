namespace MonitorBalanca.WinForms
{
    // No .NET Framework a classe não é gerada pelo compilador.
    internal static class ApplicationConfiguration
    {
        public static void Initialize()
        {
            System.Windows.Forms.Application.EnableVisualStyles();
            // Must run before any window is created; otherwise SetCompatibleTextRenderingDefault
            // throws.
            System.Windows.Forms.Application.SetCompatibleTextRenderingDefault(false);
        }
    }
}
