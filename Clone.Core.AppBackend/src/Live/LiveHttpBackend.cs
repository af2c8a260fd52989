using System;
using System.Globalization;
using System.IO;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Clone.Core.App.Backend;
using Clone.Core.App.Account;
using Clone.Core.Net.Live;

namespace Clone.Core.App.Backend.Live
{
    /// <summary>
    /// The API server over HTTPS.
    /// <para>
    /// The server's certificate is judged by <see cref="LiveHttpOptions.Tls"/> alone (name, chain
    /// and a pinned issuing CA); with no TLS options the platform's own trust decides. Plain HTTP is
    /// never spoken: <see cref="PlaintextPolicy.Possible"/> is false, whatever
    /// <see cref="LiveHttpOptions.AllowPlainHttp"/> says.
    /// </para>
    /// <para>
    /// Transport failures, a status other than 2xx and an answer over the size limit all come back
    /// as a failed <see cref="HttpResponse"/> (or result) with the reason; nothing here throws for
    /// them.
    /// </para>
    /// </summary>
    public sealed class LiveHttpBackend : IHttpBackendEx, IDisposable
    {
        readonly LiveHttpOptions _opt;
        readonly HttpClient _client;
        string _lastTlsReject;

        public LiveHttpBackend(LiveHttpOptions options)
        {
            _opt = options ?? throw new ArgumentNullException("options");
            if (string.IsNullOrWhiteSpace(options.Host)) throw new ArgumentException("a host is required", "options");
            // Redirects are never followed, so a 3xx answer is not 2xx and comes back as a
            // failure. Connecting gets at least one second, however small TimeoutSeconds is.
            var handler = new SocketsHttpHandler
            {
                ConnectTimeout = TimeSpan.FromSeconds(Math.Max(1.0, options.TimeoutSeconds)),
                AllowAutoRedirect = false,
            };
            if (options.Tls != null)
            {
                handler.SslOptions.TargetHost = options.Tls.ServerName;
                handler.SslOptions.EnabledSslProtocols = options.Tls.Protocols;
                // The callback records why it refused a certificate. Exchange reads that reason
                // when the send throws, so the failure names the TLS cause rather than a generic
                // handshake error.
                handler.SslOptions.RemoteCertificateValidationCallback = options.Tls.CreateCallback(r => _lastTlsReject = r);
            }
            // The client owns and disposes the handler. Its own timeout is off because each
            // Exchange sets its own deadline, which also covers reading the body.
            _client = new HttpClient(handler, true) { Timeout = Timeout.InfiniteTimeSpan };
        }

        public LiveHttpOptions Options { get { return _opt; } }

        /// <summary>The request's address: scheme, host, port, path and query (never the form).</summary>
        public string UrlOf(HttpRequestEx request)
        {
            if (request == null) throw new ArgumentNullException("request");
            string url = BaseUrl() + request.Path;
            string query = HttpRequestEx.Encode(request.Query);
            return query.Length > 0 ? url + "?" + query : url;
        }

        string BaseUrl()
        {
            // Scheme is "https" unless both the policy and the option allow plain HTTP.
            string scheme = PlaintextPolicy.Possible && _opt.AllowPlainHttp ? "http" : "https";
            string port = _opt.Port > 0 ? ":" + _opt.Port.ToString(CultureInfo.InvariantCulture) : "";
            return scheme + "://" + _opt.Host + port + "/";
        }

        public HttpResponse Send(HttpRequestEx request)
        {
            if (request == null) throw new ArgumentNullException("request");
            var message = new HttpRequestMessage(
                request.Method == HttpMethodKind.Post ? HttpMethod.Post : HttpMethod.Get, UrlOf(request));
            if (request.Method == HttpMethodKind.Post)
            {
                message.Content = new StringContent(HttpRequestEx.Encode(request.Form), Encoding.UTF8,
                    "application/x-www-form-urlencoded");
            }
            string error;
            byte[] body = Exchange(message, _opt.TimeoutSeconds, _opt.MaxResponseBytes, out error);
            // The path prefix tells which call failed, e.g. "login: HTTP 503 Service Unavailable".
            if (body == null) return HttpResponse.Failure(request.Path + ": " + error);
            return HttpResponse.Ok(Encoding.UTF8.GetString(body));
        }

        /// <summary>A raw POST of a body (an avatar picture), its answer read as text.</summary>
        public RawPostResult Post(string url, byte[] body, string contentType)
        {
            if (string.IsNullOrEmpty(url)) return RawPostResult.Failure("no address");
            var message = new HttpRequestMessage(HttpMethod.Post, url);
            var content = new ByteArrayContent(body ?? new byte[0]);
            // A malformed content type throws here, before any exchange, rather than coming back
            // as a failed result.
            if (!string.IsNullOrEmpty(contentType)) content.Headers.ContentType = MediaTypeHeaderValue.Parse(contentType);
            message.Content = content;
            string error;
            // Uploads use their own, separate timeout.
            byte[] answer = Exchange(message, _opt.UploadTimeoutSeconds, _opt.MaxResponseBytes, out error);
            return answer == null ? RawPostResult.Failure(error) : RawPostResult.Ok(Encoding.UTF8.GetString(answer));
        }

        /// <summary>A raw GET of at most <paramref name="maxBytes"/> bytes (an avatar image).</summary>
        public Task<RawGetResult> GetBytesAsync(string url, long maxBytes)
        {
            if (string.IsNullOrEmpty(url)) return Task.FromResult(RawGetResult.Failure("no address"));
            // Exchange blocks, so it runs on a pool thread to keep the caller free.
            return Task.Run(() =>
            {
                string error;
                byte[] bytes = Exchange(new HttpRequestMessage(HttpMethod.Get, url), _opt.TimeoutSeconds,
                    Math.Min(maxBytes, _opt.MaxResponseBytes), out error);
                return bytes == null ? RawGetResult.Failure(error) : RawGetResult.Ok(bytes);
            });
        }

        byte[] Exchange(HttpRequestMessage message, double timeoutSeconds, long maxBytes, out string error)
        {
            error = null;
            // Cleared first, so a reason left by an earlier exchange cannot label this one's
            // failure.
            _lastTlsReject = null;
            using (message)
            using (var cts = new CancellationTokenSource(TimeSpan.FromSeconds(Math.Max(1.0, timeoutSeconds))))
            {
                try
                {
                    // Reading only the headers first lets the status and declared length be
                    // checked before any of the body is read.
                    using (HttpResponseMessage answer = _client.Send(message, HttpCompletionOption.ResponseHeadersRead, cts.Token))
                    {
                        if (!answer.IsSuccessStatusCode)
                        {
                            error = "HTTP " + (int)answer.StatusCode + " " + answer.ReasonPhrase;
                            return null;
                        }
                        // With no Content-Length header the comparison is false, and the streamed
                        // count below is the only check.
                        if (answer.Content.Headers.ContentLength > maxBytes)
                        {
                            error = "the answer is larger than " + maxBytes + " bytes";
                            return null;
                        }
                        using (Stream s = answer.Content.ReadAsStream(cts.Token))
                        using (var into = new MemoryStream())
                        {
                            var buffer = new byte[16384];
                            int n;
                            while ((n = s.Read(buffer, 0, buffer.Length)) > 0)
                            {
                                // Checked before writing, so exactly maxBytes is allowed. With a
                                // limit of 20000, reads of 16384 and 3616 pass, and one more byte
                                // fails.
                                if (into.Length + n > maxBytes)
                                {
                                    error = "the answer is larger than " + maxBytes + " bytes";
                                    return null;
                                }
                                into.Write(buffer, 0, n);
                            }
                            return into.ToArray();
                        }
                    }
                }
                catch (OperationCanceledException)
                {
                    error = "timed out";
                    return null;
                }
                catch (Exception e)
                {
                    error = _lastTlsReject != null ? "TLS refused: " + _lastTlsReject : Reason(e);
                    return null;
                }
            }
        }

        static string Reason(Exception e)
        {
            // The innermost message names the socket or TLS fault itself.
            while (e.InnerException != null) e = e.InnerException;
            return e.Message;
        }

        public void Dispose()
        {
            _client.Dispose();
        }
    }
}
