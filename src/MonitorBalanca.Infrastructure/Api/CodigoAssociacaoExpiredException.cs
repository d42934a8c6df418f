/*
 * Thrown by ApiBalanca when the API answers 410 Gone for an association code; the message names
 * the code.
 */
namespace MonitorBalanca.Infrastructure.Api
{
    public class CodigoAssociacaoExpiredException : Exception
    {
        public CodigoAssociacaoExpiredException(string codigoAssociacao)
            : base($"O código de associação {codigoAssociacao} expirou.") { }
    }
}
