/*
 * Sends JSON requests through the named "UpdaterApi" HttpClient and unwraps responses in two
 * stages. SendRequestAsync turns each reply into an envelope string that holds the status code and
 * the raw body, or null on failure. Payload pulls the body back out of that envelope, and
 * DeserializeResponse reads the body as ApiResponse<T> and returns its Data. Headers set through
 * SetBearerToken or SetAuthorizationHeader stay on the client for every later request.
 * DownloadFileAsync streams a file into the temp folder and passes its path to a callback.
 */
using Microsoft.Extensions.Logging;
using MonitorBalanca.Core.Requests;
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Net.Http.Json;
using System.Text;
using System.Text.Json;
using System.Threading;
using System.Threading.Tasks;

namespace MonitorBalanca.Infrastructure.Api
{

    public class ApiClient
    {
        private readonly HttpClient _httpClient;
        private readonly ILogger<ApiClient> _logger;

        public ApiClient(IHttpClientFactory httpClientFactory, ILogger<ApiClient> logger)
        {
            _httpClient = httpClientFactory.CreateClient("UpdaterApi");
            _logger = logger;
        }

        public void SetBearerToken(string token)
        {
            // Sends the token under a header literally named "token", not the Authorization
            // header.
            _httpClient.DefaultRequestHeaders.Add("token", token);
        }

        public void SetAuthorizationHeader(string token)
        {
            // Replaces any earlier Authorization value, so only the latest token is sent.
            _httpClient.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", token);
        }

        public async Task<T?> GetAsync<T>(string url)
        {
            var responseContent = await SendRequestAsync(HttpMethod.Get, url);
            return DeserializeResponse<T>(Payload(responseContent));
        }

        /// <summary>
        /// Unlike the generic overloads, this returns the envelope itself as ApiRequest, so the
        /// caller sees the status code and raw body rather than a parsed Data value.
        /// </summary>
        public async Task<ApiRequest?> PostAsync(string url, object data)
        {
            var responseContent = await SendRequestAsync(HttpMethod.Post, url, data);

            if (responseContent is null)
                return null;

            return JsonSerializer.Deserialize<ApiRequest>(responseContent);
        }

        public async Task<T?> PostAsync<T>(string url, object data)
        {
            string? response = await SendRequestAsync(HttpMethod.Post, url, data);
            return DeserializeResponse<T>(Payload(response));
        }

        public async Task<T?> PutAsync<T>(string url, object data)
        {
            string? response = await SendRequestAsync(HttpMethod.Put, url, data);
            return DeserializeResponse<T>(Payload(response));
        }

        public async Task<T?> DeleteAsync<T>(string url)
        {
            string? response = await SendRequestAsync(HttpMethod.Delete, url);
            return DeserializeResponse<T>(Payload(response));
        }

        /// <summary>
        /// Produces a JSON envelope of StatusCode and Payload. On success Payload is the body text,
        /// on 302 Found it is null, and for any other failing status or any exception the whole
        /// result is null. Example: a 200 reply with body B gives {"StatusCode":200,"Payload":"B"}.
        /// </summary>
        private async Task<string?> SendRequestAsync(HttpMethod method, string url, object? data = null)
        {
            HttpResponseMessage? response = null;

            try
            {
                var request = new HttpRequestMessage(method, url);

                if (data != null)
                    request.Content = new StringContent(JsonSerializer.Serialize(data), Encoding.UTF8, "application/json");

                response = await _httpClient.SendAsync(request);

                if (response.IsSuccessStatusCode)
                {
                    var content = await response.Content.ReadAsStringAsync();

                    var result = new Dictionary<string, object?>
                    {
                        { "StatusCode", response.StatusCode },
                        { "Payload", content }
                    };

                    return JsonSerializer.Serialize(result);
                }
                else
                {
                    var result = new Dictionary<string, object?>
                    {
                        { "StatusCode", response.StatusCode },
                        { "Payload", null }
                    };

                    _logger.LogDebug($"Request failed with status code: {response.StatusCode} - Method: {method} - Url: {url}");

                    // 302 is the only failing status that still yields an envelope, so PostAsync
                    // callers can see it, while generic callers get default because Payload is
                    // null.
                    if (response.StatusCode == HttpStatusCode.Found)
                        return JsonSerializer.Serialize(result);

                    return null;
                }
            }
            catch (Exception ex)
            {
                _logger.LogError($"Request failed: {ex.Message}");
                return null;
            }
            finally
            {
                // The body has already been copied into a string, so disposing the response here
                // does not affect the returned envelope.
                response?.Dispose();
            }
        }

        public async Task DownloadFileAsync(string url, Action<string> completedCallback, CancellationToken cancellationToken, IProgress<int>? progress = null)
        {
            HttpResponseMessage response = null!;
            string tempFilePath = null!;

            try
            {
                _logger.LogTrace("Download initiated - URL: {url}", url);

                // ResponseHeadersRead returns once the headers arrive, so the body can be streamed
                // to disk in chunks. A failing status throws into the general catch below before
                // any file exists.
                response = await _httpClient.GetAsync(url, HttpCompletionOption.ResponseHeadersRead, cancellationToken);
                response.EnsureSuccessStatusCode();

                var contentDisp = response.Content.Headers.ContentDisposition;
                // The name comes from Content-Disposition or from the URL path without its query,
                // but only its extension is kept.
                var fileName = contentDisp?.FileName ?? Path.GetFileName(url.Split('?')[0]);
                var extension = Path.GetExtension(fileName);

                // The file name is the first 8 hex characters of a new GUID plus that extension,
                // e.g. 3f2a9c1b.zip.
                var uniqueFileName = $"{Guid.NewGuid().ToString("N").Substring(0, 8)}{extension}";
                tempFilePath = Path.Combine(Path.GetTempPath(), uniqueFileName);

                _logger.LogTrace("Temporary download path: {tempFilePath}", tempFilePath);

                using (var fileStream = new FileStream(tempFilePath, FileMode.Create, FileAccess.Write, FileShare.None))
                using (var contentStream = await response.Content.ReadAsStreamAsync(cancellationToken))
                {
                    var totalBytes = response.Content.Headers.ContentLength ?? -1L;
                    var buffer = new byte[8192];
                    int bytesRead;
                    long totalBytesRead = 0;

                    while ((bytesRead = await contentStream.ReadAsync(buffer, cancellationToken)) > 0)
                    {
                        await fileStream.WriteAsync(buffer.AsMemory(0, bytesRead), cancellationToken);
                        totalBytesRead += bytesRead;

                        // Progress is reported only when Content-Length is known. For example,
                        // 4096 of 16384 bytes read reports 25.
                        if (totalBytes > 0)
                        {
                            var progressPercentage = (int)((totalBytesRead / (double)totalBytes) * 100);
                            progress?.Report(progressPercentage);
                        }
                    }
                }

                _logger.LogTrace("Download completed: {fileName} - {tempFilePath}", fileName, tempFilePath);
                // Runs only after both streams are closed, so the file is complete, and the caller
                // then owns it.
                completedCallback?.Invoke(tempFilePath);
            }
            catch (OperationCanceledException)
            {
                // Cancellation is swallowed: the partial file is removed, the callback is not
                // invoked, and the method returns normally.
                _logger.LogWarning("Download canceled by token.");

                if (!string.IsNullOrEmpty(tempFilePath) && File.Exists(tempFilePath))
                {
                    try { File.Delete(tempFilePath); }
                    catch (Exception ex) { _logger.LogError("Failed to delete partial file: {msg}", ex.Message); }
                }
            }
            catch (Exception ex)
            {
                // Other failures are also logged and swallowed, and the partial file is removed if
                // one was created.
                _logger.LogError("Download failed: {msg}", ex.Message);
                if (!string.IsNullOrEmpty(tempFilePath) && File.Exists(tempFilePath))
                    File.Delete(tempFilePath);
            }
            finally
            {
                response?.Dispose();
            }
        }

        private static string Payload(string? response)
        {
            // Reverses the envelope. An absent envelope or a null Payload, as in the 302 case,
            // gives an empty string.
            return response is null ? string.Empty : JsonSerializer.Deserialize<ApiRequest>(response)?.Payload ?? string.Empty;
        }

        /// <summary>
        /// An empty body returns default(T) without parsing. Otherwise the body must be an
        /// ApiResponse&lt;T&gt; wrapper, and its Data is returned.
        /// </summary>
        private T? DeserializeResponse<T>(string content)
        {
            if (string.IsNullOrEmpty(content))
                return default;

            var apiResponse = JsonSerializer.Deserialize<ApiResponse<T>>(content);

            if (apiResponse is null)
                return default;

            return apiResponse.Data;
        }
    }

    public enum ApiMethod
    {
        GET,
        POST
    }
}
