/*
 * Contract for reading a weight from a scale; the result is a nullable decimal.
 */
namespace MonitorBalanca.Core.Interfaces
{
    public interface IScaleReader
    {
        decimal? ReadWeight();
    }
}
