using System;
using System.Security.Authentication;

namespace Clone.Core.Net.Live
{
    /// <summary>
    /// Options for one native-port connection.
    /// </summary>
    public sealed class TcpNetCmdIOOptions
    {
        /// <summary>The ZeusLive upper interval, in seconds.</summary>
        public const double ZeusMaxNetTestDelaySeconds = 100;

        /// <summary>The default upper keep-alive interval, in seconds.</summary>
        public const double DefaultMaxNetTestDelaySeconds = 20;

        /// <summary>Address of the Center.</summary>
        public string CenterHost { get; set; }
        /// <summary>
        /// A port of 0 or below counts as unset in ProductionSettings.TryResolveCenter, which then
        /// uses the default Center port.
        /// </summary>
        public int CenterPort { get; set; }
        public string GameHost { get; set; }
        public int GamePort { get; set; }

        /// <summary>Account id as sent; 0 until the login answer arrives.</summary>
        public int UserId { get; set; }
        /// <summary>
        /// This starts empty rather than null.
        /// </summary>
        public string UserToken { get; set; } = "";
        /// <summary>
        /// Client build code the server verifies at login.
        /// </summary>
        public int ClientVersion { get; set; } = 8126465;
        /// <summary>Login type byte sent at login.</summary>
        public sbyte LoginType { get; set; } = 10;

        /// <summary>Upper keep-alive test interval, in seconds.</summary>
        public double MaxNetTestDelaySeconds { get; set; } = DefaultMaxNetTestDelaySeconds;
        /// <summary>Lower keep-alive interval, in seconds.</summary>
        public double KeepAliveSeconds { get; set; } = 5;
        /// <summary>Silence after the last send, in seconds, before a network test is sent.</summary>
        public double NetTestSeconds { get; set; } = 5;
        /// <summary>
        /// With these two defaults, the Center wait is 8 seconds, retried 3 times.
        /// </summary>
        public double CenterWaitSeconds { get; set; } = 8;
        public int CenterRetries { get; set; } = 3;
        /// <summary>Silence from the peer, in seconds, before it is reported.</summary>
        public double AlertDelaySeconds { get; set; } = 3;
        public byte NetType { get; set; }

        /// <summary>VIP type byte.</summary>
        public sbyte VipType { get; set; }
        public sbyte Rank { get; set; }
        /// <summary>When true, a lost connection is not reconnected.</summary>
        public bool ForceNotReconnect { get; set; }
        public double ConnectTimeoutSeconds { get; set; } = 10;
        /// <summary>Supplies the client's frame rate.</summary>
        public Func<int> FpsProvider { get; set; }

        /// <summary>
        /// Transport trust for the connection; production code supplies <see cref="TlsOptions"/>.
        /// </summary>
        public TlsOptions Tls { get; set; }

        /// <summary>
        /// Accepts a plaintext native port. By default the connection refuses one, since the login exchange and the
        /// user token would then travel unencrypted. <see cref="Tls"/> is the channel; this exists for a client that is
        /// deliberately written without it and says so.
        /// </summary>
        public bool AllowPlaintext { get; set; }
    }
}
