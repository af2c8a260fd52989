using System;
using System.Collections.Generic;
using System.Globalization;
using System.Threading.Tasks;
using Clone.Core.App.Backend;
using Clone.Core.App.Account;

namespace Clone.Core.App.Backend.Live
{
    /// <summary>
    /// The common query parameters sent on every request (versionNo,
    /// platformId, agentId, deviceUniqueId, plus the login-only
    /// deviceName/deviceBrand). A caller's own value for a key is kept.
    /// </summary>
    public sealed class LiveCommonParams
    {
        /// <summary>
        /// These defaults apply until a caller sets the properties; Decorate reads the current
        /// values each time.
        /// </summary>
        public const long DefaultVersionNo = 8126465L;
        public const int DefaultPlatformId = 640000;
        public const int DefaultAgentId = 640000003;

        public long VersionNo { get; set; } = DefaultVersionNo;
        public int PlatformId { get; set; } = DefaultPlatformId;
        public int AgentId { get; set; } = DefaultAgentId;

        /// <summary>
        /// The device id. Seeded for the host by <see cref="LiveDeviceId"/>
        /// and kept on it, never invented here.
        /// </summary>
        public string DeviceUniqueId { get; set; }

        /// <summary>
        /// deviceName and deviceBrand are added only to the login request.
        /// </summary>
        public string DeviceName { get; set; } = "Clone";
        public string DeviceBrand { get; set; } = "Clone";
    }

    /// <summary>
    /// Decorates requests with the common parameters before they reach the
    /// inner backend.
    /// <para>
    /// It takes <see cref="IHttpBackendEx"/>, not the plain transport, so a
    /// POST and its form pass through intact.
    /// </para>
    /// <para>
    /// Raw POST and GET calls are passed on to the inner
    /// <see cref="LiveHttpBackend"/>.
    /// </para>
    /// </summary>
    public sealed class CommonParamsBackend : IHttpBackendEx, IHttpBackend, IRawPostTransport, IRawGetTransport, IDisposable
    {
        /// <summary>The login path, which also gets deviceName and deviceBrand.</summary>
        public const string GameLoginPath = "login/gameLogin.do";

        readonly IHttpBackendEx _inner;
        readonly LiveCommonParams _p;

        public CommonParamsBackend(IHttpBackendEx inner, LiveCommonParams common)
        {
            // The device id is checked once here; a later set to null or empty on Common is sent
            // as an empty value.
            _inner = inner ?? throw new ArgumentNullException("inner");
            _p = common ?? throw new ArgumentNullException("common");
            if (string.IsNullOrEmpty(common.DeviceUniqueId))
            {
                throw new ArgumentException(
                    "a device id is required",
                    "common");
            }
        }

        public LiveCommonParams Common { get { return _p; } }

        public HttpResponse Send(HttpRequest request)
        {
            if (request == null) throw new ArgumentNullException("request");
            // A plain request goes through From, so it is decorated the same way as a GET built
            // directly.
            return Send(HttpRequestEx.From(request));
        }

        public HttpResponse Send(HttpRequestEx request)
        {
            if (request == null) throw new ArgumentNullException("request");
            return _inner.Send(Decorate(request));
        }

        public string BuildUrl(HttpRequestEx request)
        {
            if (request == null) throw new ArgumentNullException("request");
            // Only the concrete live backend can form a URL; any other inner backend makes this
            // throw rather than guess.
            var live = _inner as LiveHttpBackend;
            if (live == null)
            {
                throw new InvalidOperationException(
                    "BuildUrl needs a LiveHttpBackend underneath");
            }
            return live.UrlOf(Decorate(request));
        }

        /// <summary>
        /// Raw POST and GET skip Decorate and go out with no common parameters added.
        /// </summary>
        public RawPostResult Post(string url, byte[] body, string contentType)
        {
            var live = _inner as LiveHttpBackend;
            if (live == null)
            {
                throw new InvalidOperationException(
                    "a raw POST needs a LiveHttpBackend underneath");
            }
            return live.Post(url, body, contentType);
        }

        public Task<RawGetResult> GetBytesAsync(string url, long maxBytes)
        {
            var live = _inner as LiveHttpBackend;
            if (live == null)
            {
                throw new InvalidOperationException(
                    "a raw GET needs a LiveHttpBackend underneath");
            }
            return live.GetBytesAsync(url, maxBytes);
        }

        /// <summary>
        /// The request as it will leave. Exposed so a caller can log what was
        /// sent without sending it.
        /// </summary>
        public HttpRequestEx Decorate(HttpRequestEx request)
        {
            // The common keys are appended after the caller's pairs, so the caller's own keys keep
            // their position and value.
            var query = new List<KeyValuePair<string, string>>(request.Query);
            Add(query, "versionNo", _p.VersionNo.ToString(CultureInfo.InvariantCulture));
            Add(query, "platformId", _p.PlatformId.ToString(CultureInfo.InvariantCulture));
            Add(query, "agentId", _p.AgentId.ToString(CultureInfo.InvariantCulture));
            Add(query, "deviceUniqueId", _p.DeviceUniqueId);

            // deviceName and deviceBrand ride only the login, and a login
            // caller may already have set them on its own request.
            if (string.Equals(request.Path, GameLoginPath,
                StringComparison.Ordinal))
            {
                Add(query, "deviceName", _p.DeviceName);
                Add(query, "deviceBrand", _p.DeviceBrand);
            }

            // A new request is returned; the one passed in is left unchanged and can be decorated
            // again.
            return new HttpRequestEx(request.Method, request.Path, query, request.Form);
        }

        /// <summary>Add only if the caller has not already set the key.</summary>
        static void Add(List<KeyValuePair<string, string>> query, string key, string value)
        {
            foreach (var existing in query)
            {
                // The first matching key wins, so a caller's value, even an empty one, is never
                // overwritten.
                if (existing.Key == key) return;
            }
            // A null setting is sent as an empty value, so the key still appears in the query.
            query.Add(new KeyValuePair<string, string>(key, value ?? ""));
        }

        public void Dispose()
        {
            // Disposal passes down only when the inner backend is disposable.
            var d = _inner as IDisposable;
            if (d != null) d.Dispose();
        }
    }
}
