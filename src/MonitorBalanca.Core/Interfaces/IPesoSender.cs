/*
 * Contract for sending one weight reading tagged with a scale identifier.
 */
namespace MonitorBalanca.Core.Interfaces
{
    public interface IPesoSender
    {
        Task SendWeightAsync(decimal peso, string identificador);
    }
}
