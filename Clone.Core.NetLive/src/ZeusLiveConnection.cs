using System;
using System.Collections.Generic;
using Clone.Core.Net.CmdIO;
using Clone.Core.Net.Olympus;

namespace Clone.Core.Net.Live
{
    /// <summary>
    /// One live ZeusLivePlug session, built on the blocking-socket TcpNetCmdIO, with the pump cycle in
    /// <see cref="TcpNetCmdIO.Pump"/>. Construction does no I/O — nothing here dials.
    /// </summary>
    public sealed class ZeusLiveConnection : IDisposable
    {
        readonly List<NetIoError> _errors = new List<NetIoError>();

        ZeusLiveConnection(ZeusLivePlug plug, TcpNetCmdIO io)
        {
            Plug = plug;
            Io = io;
            // Every error is kept in Errors and also passed to the plug, with ServerRejected
            // flagged separately.
            io.Error += delegate (NetIoError e)
            {
                _errors.Add(e);
                plug.ReportIoError(e.Code, e.ToString(), e.Kind == NetIoErrorKind.ServerRejected, e.ExtraMsg);
            };
        }

        /// <summary>The login state machine, on <see cref="TcpNetCmdIO"/>.</summary>
        public ZeusLivePlug Plug { get; }
        public TcpNetCmdIO Io { get; }
        public IReadOnlyList<NetIoError> Errors { get { return _errors; } }

        /// <summary>
        /// A session that starts at the center server. <paramref name="tls"/> sets the TLS verifier;
        /// a nonzero <paramref name="clientVersion"/> overrides the client version the options carry.
        /// </summary>
        public static ZeusLiveConnection Create(string centerHost, int centerPort,
                                                int userId, string userToken,
                                                INetClock clock = null, Func<int> fps = null,
                                                TlsOptions tls = null, int clientVersion = 0)
        {
            return Create(centerHost, centerPort, null, 0, userId, userToken,
                          true, clock, fps, tls, clientVersion);
        }

        /// <summary>A session that reconnects through the center and game servers the reconnect info names.</summary>
        public static ZeusLiveConnection CreateReconnect(GameReconnectInfo info, int userId, string userToken,
                                                         bool sendReconnectFlag = false,
                                                         INetClock clock = null, Func<int> fps = null,
                                                         TlsOptions tls = null, int clientVersion = 0)
        {
            if (info == null) throw new ArgumentNullException("info");
            return Create(info.CenterIp, info.CenterPort, info.GameIp, info.GamePort, userId, userToken,
                          !sendReconnectFlag, clock, fps, tls, clientVersion);
        }

        static ZeusLiveConnection Create(string centerHost, int centerPort, string gameHost, int gamePort,
                                         int userId, string userToken, bool forceNotReconnect,
                                         INetClock clock, Func<int> fps, TlsOptions tls, int clientVersion)
        {
            // A null token is sent as empty text rather than null.
            var options = new TcpNetCmdIOOptions
            {
                CenterHost = centerHost, CenterPort = centerPort,
                GameHost = gameHost, GamePort = gamePort,
                UserId = userId, UserToken = userToken ?? "",
                ForceNotReconnect = forceNotReconnect,
                MaxNetTestDelaySeconds = 100,
                FpsProvider = fps, Tls = tls
            };
            // Zero means keep the client version the options already carry.
            if (clientVersion != 0) options.ClientVersion = clientVersion;
            TcpNetCmdIO io = null;
            // io is assigned inside the factory the plug calls during Create; the two lines below
            // rely on it being set by then.
            ZeusLivePlug plug = ZeusLivePlug.Create(delegate (HandleTable t)
            {
                // The assignment also returns the new io, which the plug keeps as its command I/O.
                return io = new TcpNetCmdIO(t, options, clock);
            }, delegate (Clone.Core.Net.CmdIO.ICmdIO i) { return ((TcpNetCmdIO)i).Pump(); });
            plug.ForgetGameServer = io.ClearGameServerInfo;
            plug.SetCenterServer = io.SetCenterInfo;
            return new ZeusLiveConnection(plug, io);
        }

        public void Dispose()
        {
            // The socket closes before queued commands are cleared.
            Io.Dispose();
            Plug.Cmds.Clear();
        }
    }
}
