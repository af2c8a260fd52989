using Clone.Core.App.Backend;
using Clone.Core.App.Account;
using Clone.Core.Net.Live;

namespace Clone.Core.App.Backend.Live
{
    /// <summary>
    /// Connection settings, host configuration rather than session state.
    /// </summary>
    public sealed class LiveHttpOptions
    {
        public string Host { get; set; }

        public int Port { get; set; }

        /// <summary>
        /// Null here leaves the TLS choice to whatever the transport does with unset options.
        /// </summary>
        public TlsOptions Tls { get; set; }

        /// <summary>
        /// Timeout in seconds for a request.
        /// </summary>
        public double TimeoutSeconds { get; set; } = 10.0;

        /// <summary>
        /// Timeout in seconds for one upload.
        /// </summary>
        public double UploadTimeoutSeconds { get; set; } = 30.0;

        /// <summary>
        /// Opt-in downgrade to plain HTTP for a test server that speaks no TLS.
        /// </summary>
        public bool AllowPlainHttp { get; set; }

        /// <summary>
        /// 8 MiB, which is 8 * 1024 * 1024 = 8,388,608 bytes.
        /// </summary>
        public long MaxResponseBytes { get; set; } = 8 * 1024 * 1024;
    }
}
