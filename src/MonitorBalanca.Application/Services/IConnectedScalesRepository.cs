/*
 * Declares lookups for which scale identifiers are currently connected.
 */
using System.Collections.Generic;

namespace MonitorBalanca.Application.Services
{
    internal interface IConnectedScalesRepository
    {
        ICollection<string> ConnectedScales();
        bool IsScaleConnected(string identificador);
    }
}
