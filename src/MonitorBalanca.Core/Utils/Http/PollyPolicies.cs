/*
 * Builds the Polly policies for outgoing HTTP calls: retries on transient failures and a fixed
 * per-call time limit.
 */
using Polly;
using Polly.Extensions.Http;

namespace MonitorBalanca.Core.Utils.Http
{
    public static class PollyPolicies
    {
        public static IAsyncPolicy<HttpResponseMessage> GetRetryPolicy()
        {
            // Handles HttpRequestException, 5xx and 408 responses, waiting 2^attempt seconds
            // before each of the three retries: 2, 4, then 8 seconds.
            return HttpPolicyExtensions
                .HandleTransientHttpError()
                .WaitAndRetryAsync(3, tentativa => TimeSpan.FromSeconds(Math.Pow(2, tentativa)));
        }

        public static IAsyncPolicy<HttpResponseMessage> GetTimeoutPolicy()
        {
            // Cancels a single call after 10 seconds.
            return Policy.TimeoutAsync<HttpResponseMessage>(TimeSpan.FromSeconds(10));
        }
    }
}
