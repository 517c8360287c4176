// Stand-in for Unity's UnityEngine.Networking.UnityWebRequest (engine not available here): real HTTP through HttpClient.
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Net.Security;
using System.Net.Sockets;
using System.Security.Authentication;
using System.Security.Cryptography.X509Certificates;
using System.Threading;
using System.Threading.Tasks;

namespace UnityEngine.Networking
{
    public class UnityWebRequest : IDisposable
    {
        public enum Result
        {
            InProgress,
            Success,
            ConnectionError,
            ProtocolError,
            DataProcessingError
        }

        private static readonly HttpRequestOptionsKey<CertificateHandler> CertificateKey = new HttpRequestOptionsKey<CertificateHandler>("certificateHandler");
        private static readonly HttpClient Client = new HttpClient(new HttpClientHandler
        {
            UseProxy = false,
            ServerCertificateCustomValidationCallback = CheckCertificate
        })
        {
            Timeout = Timeout.InfiniteTimeSpan
        };

        private readonly Dictionary<string, string> _headers = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
        private readonly CancellationTokenSource _abort = new CancellationTokenSource();
        private UnityWebRequestAsyncOperation _operation;
        private volatile bool _isDone;

        public UnityWebRequest(string url) : this(url, "GET")
        {
        }

        public UnityWebRequest(string url, string method)
        {
            this.url = url;
            this.method = method;
        }

        public string url { get; set; }
        public string method { get; set; } = "GET";
        // Seconds; 0 waits forever.
        public int timeout { get; set; }
        public DownloadHandler downloadHandler { get; set; }
        public CertificateHandler certificateHandler { get; set; }
        public Result result { get; private set; } = Result.InProgress;
        public string error { get; private set; }
        public long responseCode { get; private set; }
        public bool isDone => _isDone;

        // Form-style escaping, as Unity does: a space becomes '+'.
        public static string EscapeURL(string s) => System.Net.WebUtility.UrlEncode(s);

        public void SetRequestHeader(string name, string value)
        {
            // Unlike Unity, an empty name or a null value is not rejected here. Headers that
            // HttpClient refuses on a request message, such as Content-Type, are silently dropped
            // when the message is built.
            _headers[name] = value;
        }

        // Starts the request on the thread pool; the operation becomes done when it ends.
        public UnityWebRequestAsyncOperation SendWebRequest()
        {
            if (_operation != null)
                throw new InvalidOperationException("UnityWebRequest has already been sent; its instance cannot be reused");
            _operation = new UnityWebRequestAsyncOperation(this);
            Task.Run(RunAsync);
            return _operation;
        }

        private async Task RunAsync()
        {
            try
            {
                using var message = BuildMessage();
                using var timer = timeout > 0 ? new CancellationTokenSource(TimeSpan.FromSeconds(timeout)) : new CancellationTokenSource();
                using var linked = CancellationTokenSource.CreateLinkedTokenSource(timer.Token, _abort.Token);
                try
                {
                    using var response = await Client.SendAsync(message, linked.Token).ConfigureAwait(false);
                    responseCode = (long)response.StatusCode;
                    byte[] body = await response.Content.ReadAsByteArrayAsync(linked.Token).ConfigureAwait(false);
                    downloadHandler?.Receive(body);
                    if (responseCode >= 400)
                        Fail(Result.ProtocolError, "HTTP/1.1 " + responseCode + " " + response.ReasonPhrase);
                    else
                        result = Result.Success;
                }
                catch (OperationCanceledException)
                {
                    Fail(Result.ConnectionError, _abort.IsCancellationRequested ? "Request aborted" : "Request timeout");
                }
                catch (HttpRequestException e)
                {
                    Fail(Result.ConnectionError, Describe(e));
                }
            }
            catch (Exception e) when (e is UriFormatException || e is ArgumentException || e is NotSupportedException)
            {
                Fail(Result.ConnectionError, "Malformed URL");
            }
            catch (Exception e)
            {
                Fail(Result.ConnectionError, "Unknown Error");
                Debug.LogException(e);
            }
            finally
            {
                _isDone = true;
                _operation.SetDone();
            }
        }

        private HttpRequestMessage BuildMessage()
        {
            string address = url != null && !url.Contains("://") ? "http://" + url : url;
            var message = new HttpRequestMessage(new HttpMethod(method), new Uri(address));
            message.Options.Set(CertificateKey, certificateHandler);
            foreach (var header in _headers) message.Headers.TryAddWithoutValidation(header.Key, header.Value);
            return message;
        }

        private void Fail(Result kind, string message)
        {
            result = kind;
            error = message;
        }

        private static string Describe(HttpRequestException e)
        {
            if (e.InnerException is AuthenticationException) return "Unable to complete SSL connection";
            if (e.InnerException is SocketException socket)
                return socket.SocketErrorCode == SocketError.HostNotFound || socket.SocketErrorCode == SocketError.NoData
                    ? "Cannot resolve destination host"
                    : "Cannot connect to destination host";
            return "Cannot connect to destination host";
        }

        private static bool CheckCertificate(HttpRequestMessage message, X509Certificate2 certificate, X509Chain chain, SslPolicyErrors errors)
        {
            if (message.Options.TryGetValue(CertificateKey, out var handler) && handler != null)
                return certificate != null && handler.Validate(certificate.RawData);
            return errors == SslPolicyErrors.None;
        }

        public void Dispose()
        {
            // This only cancels a request that is still running. Unlike Unity, it does not dispose
            // the download or certificate handler.
            if (!_isDone) _abort.Cancel();
        }
    }
}
