// Stand-in for UnityEngine.Networking.UnityWebRequest: real HTTP through one shared HttpClient, run as a Task; the frame loop sees the result.
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;

namespace UnityEngine.Networking
{
    /// <summary>
    /// SendWebRequest can be called again on the same request and starts a second exchange, whereas
    /// Unity throws InvalidOperationException for a request that was already sent.
    /// </summary>
    public class UnityWebRequest : IDisposable
    {
        public const string kHttpVerbGET = "GET", kHttpVerbPOST = "POST", kHttpVerbPUT = "PUT", kHttpVerbDELETE = "DELETE";
        static readonly HttpClient client = new HttpClient();
        readonly Dictionary<string, string> headers = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
        readonly CancellationTokenSource cancel = new CancellationTokenSource();

        public UnityWebRequest(string url, string method)
        {
            this.url = url;
            this.method = method;
        }

        public static UnityWebRequest Get(string uri) => new UnityWebRequest(uri, kHttpVerbGET) { downloadHandler = new DownloadHandlerBuffer() };
        public static UnityWebRequest Delete(string uri) => new UnityWebRequest(uri, kHttpVerbDELETE);

        public string url { get; set; }
        public string method { get; set; }
        public UploadHandler uploadHandler { get; set; }
        public DownloadHandler downloadHandler { get; set; }
        public long responseCode { get; private set; }
        public string error { get; private set; }
        public bool isNetworkError { get; private set; }
        public bool isHttpError => responseCode >= 400;

        public void SetRequestHeader(string name, string value) => headers[name] = value;

        /// <summary>Starts the exchange on a Task; the returned operation is done, and the results are set, on the first frame after it ends.</summary>
        public UnityWebRequestAsyncOperation SendWebRequest()
        {
            Interlocked.Increment(ref Engine.pendingIO);
            var task = Exchange();
            var op = new UnityWebRequestAsyncOperation();
            op.check = () =>
            {
                if (!task.IsCompleted) return false;
                Interlocked.Decrement(ref Engine.pendingIO);
                (responseCode, error, isNetworkError, var body) = task.Result;
                if (downloadHandler != null) { downloadHandler.data = body; downloadHandler.isDone = true; }
                return true;
            };
            return op;
        }

        async Task<(long, string, bool, byte[])> Exchange()
        {
            try
            {
                var request = new HttpRequestMessage(new HttpMethod(method), url);
                // Content-* headers belong to the body; a GET with a Content-Type sends an empty one so the header still goes out.
                headers.TryGetValue("Content-Type", out var type);
                if (uploadHandler != null || type != null)
                {
                    request.Content = new ByteArrayContent(uploadHandler?.data ?? new byte[0]);
                    request.Content.Headers.TryAddWithoutValidation("Content-Type", type ?? uploadHandler.contentType);
                }
                foreach (var h in headers)
                    if (!h.Key.StartsWith("Content-", StringComparison.OrdinalIgnoreCase)) request.Headers.TryAddWithoutValidation(h.Key, h.Value);
                using var response = await client.SendAsync(request, cancel.Token);
                var body = await response.Content.ReadAsByteArrayAsync();
                long code = (long)response.StatusCode;
                return (code, code >= 400 ? $"HTTP/{response.Version} {code} {response.ReasonPhrase}" : null, false, body);
            }
            catch (Exception e) { return (0, e.Message, true, null); }
        }

        /// <summary>Aborts an exchange still in flight.</summary>
        public void Dispose() => cancel.Cancel();
    }

    public class UnityWebRequestAsyncOperation : AsyncOperation { }
}
