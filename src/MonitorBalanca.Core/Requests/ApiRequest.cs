/*
 * Generic wrappers: a request with an optional string payload and a response with optional typed
 * data.
 */
namespace MonitorBalanca.Core.Requests
{
    public class ApiRequest
    {
        public string? Payload { get; set; }
    }

    public class ApiResponse<T>
    {
        public T? Data { get; set; }
    }
}
