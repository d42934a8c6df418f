namespace MonitorBalanca.Core.Entities
{
    // Seção "Api" do appsettings.json
    public class ApiSettings
    {
        /// <summary>
        /// Copied unchanged into ApiOptions and used as the HTTP client's base address.
        /// </summary>
        public string HostAddress { get; set; } = "";
    }
}
