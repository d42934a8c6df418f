/*
 * Pairs a scale identifier string with a decimal weight reading, with no behavior.
 */
namespace MonitorBalanca.Core.DTOs
{
    public class ScaleReadingRequest
    {
        public string Identificador { get; set; } = "";
        public decimal Peso { get; set; }
    }
}
