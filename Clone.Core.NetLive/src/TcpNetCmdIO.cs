/*
 * Runs a client that fetches a room list from a Center server over TCP (optionally TLS) and then
 * holds one Game connection that carries framed messages. Each dial gets a background reader
 * thread that only pushes open, data, close and error events into a concurrent queue. The owner
 * must call Pump repeatedly: Pump drains that queue, dispatches complete frames to the handle
 * table or to built-in handshake handlers, and then runs timers for the delayed alert, the Center
 * watchdog, the heartbeat and the network test. The connection table and all timer fields are
 * touched only by Pump and the public methods, never by the reader threads.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Security.Authentication;
using System.Threading;
using Clone.Core.Net.CmdIO;
using Clone.Core.Net.Messages;
using Clone.Core.Net.Olympus;
using Clone.Core.Net.Wire;

namespace Clone.Core.Net.Live
{
    /// <summary>
    /// Public calls and Pump must come from one thread; socket bytes arrive on per-connection
    /// threads and reach that thread only through the event queue.
    /// </summary>
    public sealed class TcpNetCmdIO : ICmdIO, IResumeProbe, IDisposable
    {
        /// <summary>
        /// Kinds of event a reader thread can queue for its connection.
        /// </summary>
        private enum EvKind { Open, Data, RecvClose, Error }

        private struct IoEvent
        {
            public Conn Conn;
            public EvKind Kind;
            public byte[] Data;
            public Exception Error;
        }

        // One socket's state. Written by the Pump thread, read by the reader
        // thread only through the endpoint it was handed at construction.
        private sealed class Conn
        {
            public NetServerType Type;
            public string Host;
            public int Port;
            /// <summary>
            /// Volatile because the Pump side sets it while the reader thread polls it between
            /// reads.
            /// </summary>
            public volatile bool Dead;
            public volatile bool Opened;
            public bool Ready;                 // Game only: auth written; heartbeat armed
            public TcpClient Client;
            /// <summary>
            /// Set by the reader thread after connect and TLS, then read by the Pump side when
            /// writing.
            /// </summary>
            public volatile Stream Stream;
            public SslProtocols Tls;
            /// <summary>
            /// Serialises whole-frame writes on this socket.
            /// </summary>
            public readonly object WriteLock = new object();
            /// <summary>
            /// Keeps partial frame bytes between reads of this socket only.
            /// </summary>
            public readonly FrameSplitter Splitter = new FrameSplitter();
        }

        /// <summary>
        /// Outcome of a dial; callers treat PlaintextRefused differently (no watchdog, drop all
        /// lines) from the other failures.
        /// </summary>
        private enum Dial { Opened, Unusable, Duplicate, PlaintextRefused }

        /// <summary>
        /// Filled by reader threads and WriteFrame faults, drained only by Pump; events from lines
        /// already closed are discarded in Process.
        /// </summary>
        private readonly ConcurrentQueue<IoEvent> _events = new ConcurrentQueue<IoEvent>();
        private readonly HandleTable _handles;
        private readonly TcpNetCmdIOOptions _opt;
        private readonly INetClock _clock;
        /// <summary>
        /// Live connections, with at most one per host and port; reader threads never touch this
        /// list.
        /// </summary>
        private readonly List<Conn> _tcps = new List<Conn>();
        private bool _disposed;

        // ---- the connection slot -------------------------------------------
        private string _gameHost;
        /// <summary>
        /// Game endpoint for the next StartIO or RetryIO; filled from options or from the Center
        /// room list, and zeroed when a dial fails.
        /// </summary>
        private int _gamePort;
        /// <summary>
        /// When set, a Game auth carries reconnect 0 even while reconnecting.
        /// </summary>
        private bool _forceNotReconnect;
        private bool _backReconnect;     // the Game line closed while reconnecting
        /// <summary>
        /// While true, a Game close raises no SocketClosed alert; it is cleared on each Game open
        /// and set on Dispose.
        /// </summary>
        private bool _gameTcpSilence;

        // ---- DelayError -----------------------------------------------------
        private NetIoError _alert;
        /// <summary>
        /// Clock time at which the single pending alert in _alert is raised by Tick.
        /// </summary>
        private double _alertDue;

        // ---- CenterResWatchDog ----------------------------------------------
        private bool _checkActive;
        private bool _centerResOk;
        /// <summary>
        /// Watchdog retries done since StartCheck; compared against CenterRetries.
        /// </summary>
        private int _checkCur;
        private double _checkDue;

        // ---- HeartBeat ------------------------------------------------------
        private bool _hbActive;
        /// <summary>
        /// Time of the next keepalive; set to now when the heartbeat opens, so the first one goes
        /// out on the next Tick.
        /// </summary>
        private double _hbDue;

        // ---- NetworkTest ----------------------------------------------------
        private bool _ntActive;
        /// <summary>
        /// Value sent in each network test: about half the last round trip in milliseconds, kept in
        /// [1, 999].
        /// </summary>
        private double _ntDelay;
        private double _ntLastSend;
        /// <summary>
        /// Time of the last test answer (or test start); the connection is dropped when it gets
        /// older than MaxNetTestDelaySeconds.
        /// </summary>
        private double _ntBegin;
        private double _ntSendDue;
        private double _ntRefreshDue;

        /// <summary>
        /// Without Tls, a non-empty Center or Game host that is not a loopback IP literal makes
        /// construction throw.
        /// </summary>
        public TcpNetCmdIO(HandleTable handles, TcpNetCmdIOOptions options, INetClock clock = null)
        {
            if (handles == null) throw new ArgumentNullException("handles");
            if (options == null) throw new ArgumentNullException("options");
            if (options.Tls == null)
            {
                // TCP hands the auth token to whatever answers first, so the
                // plaintext endpoints are loopback-only.
                RequireLoopbackForPlaintext(options.CenterHost, "CenterHost");
                RequireLoopbackForPlaintext(options.GameHost, "GameHost");
            }
            _handles = handles;
            _opt = options;
            // The clock must report seconds, since option delays in seconds are added to Now.
            _clock = clock != null ? clock : new RealtimeNetClock();
            // Game endpoint is copied, so ClearGameServerInfo leaves the options object alone.
            _gameHost = options.GameHost;
            _gamePort = options.GamePort;
        }

        /// <summary>
        /// Most recent unhandled message ids kept in Skipped; older ones are dropped first.
        /// </summary>
        public const int SkippedKeep = 256;

        // (IPAddress.IsLoopback covers ::1 and the 127.0.0.0/8 block.)
        public static bool IsLoopbackHost(string host)
        {
            IPAddress ip;
            return !string.IsNullOrEmpty(host)
                && IPAddress.TryParse(host, out ip) && IPAddress.IsLoopback(ip);
        }

        private static void RequireLoopbackForPlaintext(string host, string what)
        {
            // An empty host is let through here; OpenTcp later reports it as an unusable endpoint.
            if (string.IsNullOrEmpty(host) || IsLoopbackHost(host)) return;
            throw new ArgumentException(
                "refusing to send the auth token in plaintext to " + what + " \"" + host
                + "\": set Tls (pinned), or AllowPlaintext for a dev server", "options");
        }

        internal bool PlaintextAllowed(string host)
        {
            return _opt.Tls != null;
        }

        public IReadOnlyList<ushort> Skipped { get { return _skipped; } }

        public long SkippedCount { get; private set; }

        public event Action<NetIoError> Error;
        public event Action<bool> GameSockStateChanged;
        public event Action<ushort, Exception> DecodeFailed;

        // Ids of incoming messages that have no handler, the most recent last.
        private readonly List<ushort> _skipped = new List<ushort>();

        // ---------------------------------------------------------------- ICmdIO

        public HandleTable Handles { get { return _handles; } }

        /// <summary>
        /// True only once a Game line is open and its auth has been written; Authenticated is not
        /// required.
        /// </summary>
        public bool IsOpen { get { return FindGame() != null; } }

        public bool Authenticated { get; private set; }

        public bool HasGameServerInfo
        {
            // Both a host and a non-zero port are needed; this decides whether StartIO and RetryIO
            // dial the Game directly or go through the Center.
            get { return !string.IsNullOrEmpty(_gameHost) && _gamePort != 0; }
        }

        public string GameHost { get { return _gameHost; } }
        public int GamePort { get { return _gamePort; } }

        public void SetCenterInfo(string host, int port)
        {
            // Writes into the caller's options object, so the caller sees the change too.
            _opt.CenterHost = host;
            _opt.CenterPort = port;
        }

        public void ClearGameServerInfo()
        {
            _gameHost = "";
            _gamePort = 0;
        }

        public bool GameTcpSilence { get { return _gameTcpSilence; } set { _gameTcpSilence = value; } }

        // True only for a non-forced Game reconnect.
        public bool IsBackReconnect { get { return _backReconnect; } }

        public double NetDelay { get { return _ntDelay; } }

        public SslProtocols NegotiatedTls { get; private set; }

        public int StopCount { get; private set; }

        public NetIoStopReason LastStopReason { get; private set; }

        public int KeepAlivesSent { get; private set; }
        public int NetTestsSent { get; private set; }
        public int NetTestAnswers { get; private set; }
        public int OpenedCenterCount { get; private set; }
        public int OpenedGameCount { get; private set; }

        /// <summary>
        /// Stopping first fires close handling for any Game line, which may schedule a SocketClosed
        /// alert; the next line discards that alert.
        /// </summary>
        public void StartIO()
        {
            ThrowIfDisposed();
            // Every entry into the machine stops the previous one first.
            StopIO();
            _alert = null;
            _forceNotReconnect = false;

            // With a known Game endpoint the Center is skipped and the dial counts as a reconnect,
            // so no watchdog runs and the close alert stays quiet until the Game opens.
            if (HasGameServerInfo)
            {
                _forceNotReconnect = _opt.ForceNotReconnect;
                _backReconnect = true;
                OpenTcp(NetServerType.Game, _gameHost, _gamePort);
                return;
            }
            // The watchdog starts after any Center dial except a plaintext refusal, including
            // Unusable and Duplicate, so it retries those.
            if (OpenTcp(NetServerType.Center, _opt.CenterHost, _opt.CenterPort)
                != Dial.PlaintextRefused)
                StartCheck();
        }

        public void StopIO()
        {
            StopCheck();
            CloseAll(NetIoStopReason.Host);
        }

        /// <summary>
        /// Unlike StartIO, this keeps any pending alert and leaves the watchdog state as it is;
        /// TickCenterCheck relies on that to count its retries.
        /// </summary>
        public void RetryIO()
        {
            ThrowIfDisposed();
            CloseAll(NetIoStopReason.Retry);
            _forceNotReconnect = false;
            if (HasGameServerInfo)
            {
                _forceNotReconnect = _opt.ForceNotReconnect;
                _backReconnect = true;
                OpenTcp(NetServerType.Game, _gameHost, _gamePort);
            }
            else OpenTcp(NetServerType.Center, _opt.CenterHost, _opt.CenterPort);
        }

        /// <summary>
        /// Returns false when no Game line is ready or when the write fails; a write fault is
        /// queued and closes the lines on a later Process.
        /// </summary>
        public bool Send(NetMsg msg)
        {
            if (msg == null) throw new ArgumentNullException("msg");
            Conn c = FindGame();
            if (c == null) return false;
            return SendTo(c, msg);
        }

        /// <summary>
        /// Lines are closed without OnTcpClose, so no GameSockStateChanged(false) or alert fires;
        /// queued events are then ignored because Pump returns early.
        /// </summary>
        public void Dispose()
        {
            if (_disposed) return;
            _disposed = true;
            _gameTcpSilence = true;
            StopCheck();
            foreach (Conn e in _tcps.ToArray()) CloseConn(e);
            _tcps.Clear();
            _hbActive = false;
            _ntActive = false;
            _alert = null;
        }

        // ---------------------------------------------------------------- pump

        public int Pump()
        {
            // Returns the number of messages handled in this call; a handler may dispose the
            // object, so the loop rechecks _disposed after each event.
            if (_disposed) return 0;
            int n = 0;
            IoEvent ev;
            while (!_disposed && _events.TryDequeue(out ev)) n += Process(ev);
            // Timers run once per Pump after the queue is drained, so their precision is bounded
            // by how often Pump is called.
            if (!_disposed) Tick(_clock.Now);
            return n;
        }

        private int Process(IoEvent ev)
        {
            Conn c = ev.Conn;
            // Drops events a reader thread queued after its line was closed or removed, such as a
            // last Data chunk after CloseAll.
            if (c.Dead || !_tcps.Contains(c)) return 0;
            switch (ev.Kind)
            {
                case EvKind.Open:
                    OnTcpOpen(c);
                    return 0;
                case EvKind.Data:
                    return OnRecv(c, ev.Data);
                case EvKind.RecvClose:
                    // Only this line is closed; other lines stay open, and close handling runs
                    // only if it was a Game line.
                    RemoveAndClose(c);
                    OnTcpClose(c);
                    return 0;
                case EvKind.Error:
                    OnTcpError(c, ev.Error);
                    return 0;
            }
            return 0;
        }

        private void Tick(double now)
        {
            // At most one alert waits at a time; it is raised once its delay has passed and then
            // cleared.
            if (_alert != null && now >= _alertDue)
            {
                NetIoError err = _alert;
                _alert = null;
                RaiseError(err);
            }
            TickCenterCheck(now);
            TickHeartBeat(now);
            TickNetTester(now);
        }

        // ---------------------------------------------------------------- socket

        private Dial OpenTcp(NetServerType type, string host, int port)
        {
            // Port must be 1..65535; a failure is reported at once through Error, not delayed.
            if (string.IsNullOrEmpty(host) || port <= 0 || port > 65535)
            {
                RaiseError(new NetIoError(NetIoErrorKind.SocketError, -5,
                    "no usable " + type + " endpoint [" + host + "][" + port + "]", ""));
                return Dial.Unusable;
            }
            if (!PlaintextAllowed(host))
            {
                RaiseError(new NetIoError(NetIoErrorKind.PlaintextRefused, -5,
                    "refused to send the auth token in plaintext to " + host + ":" + port
                    + " (" + type + "): set Tls, or AllowPlaintext for a dev server", ""));
                return Dial.PlaintextRefused;
            }
            // A second dial to the same host and port is refused, so a room entry that equals the
            // open Center line counts as a failure.
            foreach (Conn e in _tcps)
                if (e.Port == port && e.Host == host) return Dial.Duplicate;

            Conn c = new Conn { Type = type, Host = host, Port = port };
            _tcps.Add(c);
            if (type == NetServerType.Center) OpenedCenterCount++;
            else OpenedGameCount++;

            // Background thread, so a blocked Read does not keep the process alive.
            Thread t = new Thread(() => Run(c));
            t.IsBackground = true;
            t.Name = "TcpNetCmdIO " + type + " " + host + ":" + port;
            t.Start();
            return Dial.Opened;
        }

        /// <summary>
        /// Reader thread body: connect with a timeout, optional TLS, then read until EOF, a fault
        /// or Dead; each outcome becomes one queued event.
        /// </summary>
        private void Run(Conn c)
        {
            try
            {
                TcpClient client = new TcpClient { NoDelay = true, SendTimeout = 5000 };
                c.Client = client;
                // ConnectTimeoutSeconds is floored at 0.1 s; a connect failure surfaces here as an
                // AggregateException, which OnTcpError unwraps.
                if (!client.ConnectAsync(c.Host, c.Port).Wait(
                        TimeSpan.FromSeconds(Math.Max(0.1, _opt.ConnectTimeoutSeconds))))
                    throw new TimeoutException("connect to " + c.Host + ":" + c.Port + " timed out");

                Stream s = client.GetStream();
                if (_opt.Tls != null)
                {
                    // A silent server would otherwise hang the handshake forever.
                    client.ReceiveTimeout = (int)Math.Max(100,
                        Math.Min((double)int.MaxValue, _opt.ConnectTimeoutSeconds * 1000));
                    SslProtocols v;
                    s = _opt.Tls.AuthenticateAsClient(s, out v);
                    c.Tls = v;
                    client.ReceiveTimeout = 0;   // back to infinite
                }
                c.Stream = s;
                c.Opened = true;
                // Opened and Stream are set before the Open event is queued, so writes made from
                // OnTcpOpen find a usable stream.
                Enqueue(c, EvKind.Open, null, null);

                byte[] buf = new byte[65536];
                while (!c.Dead)
                {
                    int n = s.Read(buf, 0, buf.Length);
                    // A read of 0 is EOF from the server and becomes RecvClose, not an error.
                    if (n <= 0)
                    {
                        Enqueue(c, EvKind.RecvClose, null, null);
                        return;
                    }
                    // The read buffer is reused, so each chunk is copied before it is handed to
                    // the Pump side.
                    byte[] chunk = new byte[n];
                    Buffer.BlockCopy(buf, 0, chunk, 0, n);
                    Enqueue(c, EvKind.Data, chunk, null);
                }
            }
            catch (Exception e)
            {
                // A disposed socket's read faults, and the machine treats that
                // read as a stop rather than a
                // failure - so it is never reported as one.
                if (!c.Dead) Enqueue(c, EvKind.Error, null, e);
            }
        }

        private void Enqueue(Conn c, EvKind kind, byte[] data, Exception error)
        {
            _events.Enqueue(new IoEvent { Conn = c, Kind = kind, Data = data, Error = error });
        }

        /// <summary>
        /// Marking Dead first lets the reader thread's failing Read be ignored as a stop; dispose
        /// errors are swallowed.
        /// </summary>
        private static void CloseConn(Conn c)
        {
            c.Dead = true;
            try { if (c.Stream != null) c.Stream.Dispose(); } catch { }
            try { if (c.Client != null) c.Client.Close(); } catch { }
        }

        private void RemoveAndClose(Conn c)
        {
            _tcps.Remove(c);
            CloseConn(c);
        }

        /// <summary>
        /// The table is emptied and every socket closed before any close handler runs, so handlers
        /// see IsOpen false and an empty table.
        /// </summary>
        private void CloseAll(NetIoStopReason reason)
        {
            StopCount++;
            LastStopReason = reason;
            Conn[] all = _tcps.ToArray();
            _tcps.Clear();
            foreach (Conn c in all) CloseConn(c);
            foreach (Conn c in all) OnTcpClose(c);
        }

        /// <summary>
        /// Returns the first Game line that is open, has had its auth written and is not dead.
        /// </summary>
        private Conn FindGame()
        {
            foreach (Conn c in _tcps)
                if (c.Type == NetServerType.Game && c.Opened && c.Ready && !c.Dead) return c;
            return null;
        }

        // -------------------------------------------------------------- on open

        private void OnTcpOpen(Conn c)
        {
            // A plaintext line reports None and leaves the last negotiated TLS protocol as it was.
            if (c.Tls != SslProtocols.None) NegotiatedTls = c.Tls;
            if (c.Type == NetServerType.Center)
            {
                SendAuthServer(c);
                return;
            }
            // A new Game line clears the close-alert silence that may have been set for the
            // previous one.
            _gameTcpSilence = false;
            // close any straggler Center line only
            foreach (Conn e in _tcps.ToArray())
                if (e.Type == NetServerType.Center) { _tcps.Remove(e); CloseConn(e); }
            // Auth is written before Ready is set, so outside Send calls cannot get ahead of it;
            // it is also composed before _backReconnect is cleared, because its reconnect flag
            // reads that field.
            SendAuthGame(c);
            c.Ready = true;
            // The first keepalive is due at once and goes out on the next Tick.
            OpenHeartBeat(true);
            _backReconnect = false;
            Action<bool> h = GameSockStateChanged;
            if (h != null) h(true);
        }

        // --------------------------------------------------------------- on close

        private void OnTcpClose(Conn c)
        {
            // Center closes have no effect here; only a Game close stops the heartbeat and network
            // test and clears Authenticated.
            if (c.Type != NetServerType.Game) return;
            OpenHeartBeat(false);
            // A close during a reconnect, or while silenced, raises no alert.
            if (!_backReconnect && !_gameTcpSilence)
                DelayAlert(new NetIoError(NetIoErrorKind.SocketClosed, -1,
                    "the game connection closed", ""));
            _ntActive = false;
            Authenticated = false;
            Action<bool> h = GameSockStateChanged;
            if (h != null) h(false);
        }

        /// <summary>
        /// Any fault on any line closes every line; the error goes through the delayed-alert slot.
        /// </summary>
        private void OnTcpError(Conn c, Exception e)
        {
            // Unwraps nested AggregateException layers so the kind and message come from the real
            // cause, for example an AuthenticationException from TLS.
            while (e is AggregateException && ((AggregateException)e).InnerException != null)
                e = ((AggregateException)e).InnerException;
            NetIoError err = new NetIoError(
                e is AuthenticationException ? NetIoErrorKind.TlsRejected
                                              : NetIoErrorKind.SocketError,
                -5, e.Message, GameServerErrors.SocketErrorName(e));
            CloseAll(NetIoStopReason.SocketFault);
            // Scheduled after CloseAll so it replaces the SocketClosed alert that CloseAll may
            // have just scheduled.
            DelayAlert(err);
        }

        // ---------------------------------------------------------------- alerts

        private void DelayAlert(NetIoError err)
        {
            // Overwrites any pending alert and restarts its delay, so only the latest one is
            // raised.
            _alert = err;
            _alertDue = _clock.Now + _opt.AlertDelaySeconds;
        }

        private void RaiseError(NetIoError err)
        {
            Action<NetIoError> h = Error;
            if (h != null) h(err);
        }

        // ---------------------------------------------------------------- send

        private bool SendTo(Conn c, NetMsg msg)
        {
            // The message's header is changed in place to carry this client's user id and version
            // before framing.
            MsgHeadDef h = msg.WireHeader;
            if (h != null)
            {
                h.iUserID = _opt.UserId;
                h.iClientVersion = _opt.ClientVersion;
            }
            return WriteFrame(c, GameWire.Frame(msg));
        }

        // One complete frame, under the socket's write lock so a Pump-thread
        // reply and a reader-thread KeepAlive can't interleave bytes.
        private bool WriteFrame(Conn c, byte[] frame)
        {
            // Writing to a line that is dead or not yet opened fails quietly with false.
            if (c.Dead || !c.Opened) return false;
            Stream s = c.Stream;
            if (s == null) return false;
            try
            {
                lock (c.WriteLock)
                {
                    s.Write(frame, 0, frame.Length);
                    s.Flush();
                }
                return true;
            }
            catch (Exception e)
            {
                // Faults are queued rather than handled here, so the lines are closed by Process,
                // not in the middle of a caller's send.
                if (!c.Dead) Enqueue(c, EvKind.Error, null, e);
                return false;
            }
        }

        private void SendAuthServer(Conn c)
        {
            SendTo(c, NewAuth(false));
        }

        private void SendAuthGame(Conn c)
        {
            // Reconnect is 1 only for a back reconnect not forced off; the first Game after a
            // Center room list sends 0.
            bool rc = _backReconnect && !_forceNotReconnect;
            SendTo(c, NewAuth(rc));
        }

        private AuthenReqDef NewAuth(bool reconnect)
        {
            // A null token is sent as an empty string.
            return new AuthenReqDef
            {
                iUserID = _opt.UserId,
                cReconnect = (sbyte)(reconnect ? 1 : 0),
                cRank = _opt.Rank,
                szUserToken = _opt.UserToken ?? "",
                cVipType = _opt.VipType,
                cLoginType = _opt.LoginType,
                cNowVerType = 3,
            };
        }

        // ---------------------------------------------------------------- recv

        private int OnRecv(Conn c, byte[] data)
        {
            // The splitter may hold a partial frame from earlier chunks; the frames completed here
            // are dispatched before any fault is acted on.
            List<byte[]> frames = new List<byte[]>();
            FrameFault fault = c.Splitter.TryPush(data, 0, data.Length, frames);
            int n = 0;
            foreach (byte[] frame in frames)
            {
                if (c.Dead || _disposed) return n;   // handler may itself stop us
                n += Dispatch(c, frame);
            }
            // A framing fault closes every line and queues a BadFrame alert; the frames already
            // split have been dispatched.
            if (fault != FrameFault.None && !c.Dead)
            {
                NetIoError err = new NetIoError(NetIoErrorKind.BadFrame, -5,
                    new FrameException(fault, c.Splitter.FaultLength).Message, "");
                CloseAll(NetIoStopReason.BadFrame);
                DelayAlert(err);
            }
            return n;
        }

        private int Dispatch(Conn c, byte[] frame)
        {
            ushort id = FrameSplitter.PeekMsgId(frame);
            // Frames start with a 4-byte head that holds the message id; the body is the rest.
            int bodyLen = frame.Length - 4;

            // Handled here rather than through the handle table, keyed on the
            // socket role.
            if (id == 65298 && c.Type == NetServerType.Center)
            {
                OnCenterServerRes(frame);
                return 1;
            }
            if (id == 65441 && c.Type == NetServerType.Game)
            {
                OnAuthGameRes(frame);
                return 1;
            }
            if (id == 4107 && c.Type == NetServerType.Game)
            {
                OnNetTestRes();
                return 1;
            }

            // Ids without a handler are counted and remembered in Skipped, oldest removed first
            // once 256 are held.
            NetMsg msg = _handles.Create(id);
            if (msg == null)
            {
                SkippedCount++;
                if (_skipped.Count >= SkippedKeep) _skipped.RemoveAt(0);
                _skipped.Add(id);
                return 0;
            }

            // Only WireFormatException is caught and reported via DecodeFailed; the frame is then
            // dropped and the count is unchanged.
            try { GameWire.DecodeBody(msg, frame, 4, bodyLen); }
            catch (WireFormatException e) { FailDecode(id, e); return 0; }
            _handles.Get(id).Handle(msg);
            return 1;
        }

        private void FailDecode(ushort id, Exception e)
        {
            Action<ushort, Exception> h = DecodeFailed;
            if (h != null) h(id, e);
        }

        // ------------------------------------------------------- server handshake

        private void OnCenterServerRes(byte[] frame)
        {
            // Decodes before the duplicate check, so a malformed list still reaches DecodeFailed
            // even after a good one.
            int num;
            ClientServerInfoDef firstRoom = null;
            string roomHost;
            int roomPort;
            Dial roomDial;
            try
            {
                WireReader r = new WireReader(frame, 4, frame.Length - 4);
                num = r.Unpack(new CenterServerResDef()).iNum;
                // Read at most the one room that is used, so a server that
                // lists many can't change what we do.
                if (num > 0) firstRoom = r.Unpack(new ClientServerInfoDef());
            }
            catch (WireFormatException e) { FailDecode(65298, e); return; }

            // Only the first valid room list counts; later ones are ignored.
            if (_centerResOk) return;
            StopCheck();

            _centerResOk = true;

            if (num <= 0 || firstRoom == null)
            {
                NoValidRoom("the Center listed no room (iNum " + num + ")");
                return;
            }

            roomHost = IntToIp(firstRoom.iIP);
            roomPort = firstRoom.iPort;
            _gameHost = roomHost;
            _gamePort = roomPort;
            // An IP of 0 counts as unusable without dialling; on success the Center line stays
            // open until the Game opens and closes it.
            roomDial = firstRoom.iIP != 0
                ? OpenTcp(NetServerType.Game, roomHost, roomPort) : Dial.Unusable;
            if (roomDial == Dial.Opened) return;
            ClearGameServerInfo();
            // OpenTcp has already raised PlaintextRefused, so only the lines are dropped here.
            if (roomDial == Dial.PlaintextRefused)
            {
                DropConnections();
                return;
            }
            NoValidRoom("row 1 of the room list (" + roomHost + ":" + roomPort
                + ") cannot be dialled as a Game: it is empty or equals a connection that is already open");
        }

        private void NoValidRoom(string why)
        {
            DropConnections();
            RaiseError(new NetIoError(NetIoErrorKind.NoValidRoom, -2, why, ""));
        }

        // All lines, closed in connection-table order.
        private void DropConnections()
        {
            foreach (Conn e in _tcps.ToArray()) { _tcps.Remove(e); CloseConn(e); }
        }

        // Little-endian, octet 0 first.
        public static string IntToIp(uint n)
        {
            return (n & 0xFFu) + "." + ((n >> 8) & 0xFFu) + "."
                + ((n >> 16) & 0xFFu) + "." + ((n >> 24) & 0xFFu);
        }

        private void OnAuthGameRes(byte[] frame)
        {
            AuthenResDef a = new AuthenResDef();
            try { GameWire.DecodeBody(a, frame, 4, frame.Length - 4); }
            catch (WireFormatException e) { FailDecode(65441, e); return; }

            // A zero cError marks the session authenticated and starts the network test; any other
            // value is passed on as the error code.
            if (a.cError == 0)
            {
                Authenticated = true;
                StartNetTester();
                return;
            }
            RaiseError(new NetIoError(NetIoErrorKind.ServerRejected, a.cError,
                "the Game refused the auth request", ""));
        }

        // --------------------------------------------------------- center watch

        private void StartCheck()
        {
            // The first watchdog deadline is CenterWaitSeconds from now.
            _centerResOk = false;
            _checkCur = 0;
            _checkActive = true;
            _checkDue = _clock.Now + _opt.CenterWaitSeconds;
        }

        private void StopCheck() { _checkActive = false; }

        private void TickCenterCheck(double now)
        {
            if (!_checkActive) return;
            if (_centerResOk) { _checkActive = false; return; }
            // Each deadline passed without a room list means one retry; with CenterRetries 3 and a
            // 5 s wait, retries happen at 5, 10 and 15 s, and the third ends the watch with
            // NoCenterRes.
            while (_checkActive && now >= _checkDue)
            {
                _checkCur++;
                RetryIO();
                if (_checkCur >= _opt.CenterRetries)
                {
                    _checkActive = false;
                    CloseAll(NetIoStopReason.CenterWatchdog);
                    RaiseError(new NetIoError(NetIoErrorKind.NoCenterRes, -4,
                        "no room list from the Center after " + _opt.CenterRetries + " tries", ""));
                    return;
                }
                // The next deadline counts from now, so a late Pump causes one retry, not a burst.
                _checkDue = now + _opt.CenterWaitSeconds;
            }
        }

        // --------------------------------------------------------- heart beat

        private void OpenHeartBeat(bool open)
        {
            // Closing only disarms the timer; reopening makes a keepalive due at once.
            _hbActive = open;
            if (open) _hbDue = _clock.Now;
        }

        private void TickHeartBeat(double now)
        {
            if (!_hbActive || now < _hbDue) return;
            // The next due time is set before the send, so a missing or failed line still waits a
            // full interval.
            _hbDue = now + _opt.KeepAliveSeconds;
            Conn c = FindGame();
            if (c == null) return;
            // If the Send fails the socket already faulted and the fault path
            // closes it, which ends this connection's heartbeat.
            if (SendTo(c, new CommonKeepAliveMsgDef())) KeepAlivesSent++;
        }

        // ---------------------------------------------------------- net tester

        private void StartNetTester()
        {
            double now = _clock.Now;
            _ntActive = true;
            _ntDelay = 0;
            _ntSendDue = now;
            _ntBegin = now;
            _ntRefreshDue = now + 1;
            // Sends the first test at once with delay 0; later tests report 20 until an answer
            // sets a measured value.
            TickNetTester(now);
            SafeSetDelay(20);
        }

        private void TickNetTester(double now)
        {
            if (!_ntActive) return;
            // Tests go out every NetTestSeconds.
            if (now >= _ntSendDue)
            {
                SendNetTest(_ntDelay);
                _ntLastSend = now;
                _ntSendDue = now + _opt.NetTestSeconds;
            }
            if (_ntActive && now >= _ntRefreshDue)
            {
                // Checked once a second: no answer for longer than MaxNetTestDelaySeconds closes
                // all lines, and the Game close handling stops the tester.
                if (now - _ntBegin > _opt.MaxNetTestDelaySeconds)
                {
                    _ntBegin = now;
                    CloseAll(NetIoStopReason.NetworkTestTimeout);
                    return;
                }
                _ntRefreshDue = now + 1;
            }
        }

        private void SendNetTest(double lastDelay)
        {
            Conn c = FindGame();
            if (c == null) return;
            int fps = _opt.FpsProvider != null ? _opt.FpsProvider() : 60;
            NetworkTestReqDef td = new NetworkTestReqDef();
            // Rounded to the nearest whole number and clamped to the ushort range.
            td.usDelay = (ushort)Math.Max(0, Math.Min(65535, Math.Floor(lastDelay + 0.5)));
            td.usNetType = _opt.NetType;
            // ucFps = the fps from FpsProvider clamped to [0,255]; 60 when
            // there is no provider.
            td.ucFps = (byte)Math.Max(0, Math.Min(255, fps));
            if (SendTo(c, td)) NetTestsSent++;
        }

        public void ProbeAfterResume(double graceSeconds)
        {
            ThrowIfDisposed();
            if (!_ntActive) return;
            double now = _clock.Now;
            if (graceSeconds < 0) graceSeconds = 0;
            // Pulls _ntBegin back, never forward, so the test times out unless an answer arrives
            // within graceSeconds; with a 10 s limit, grace 3 and now 100, _ntBegin becomes at
            // most 93 and the timeout fires after 103. A send and a timeout check are also forced
            // on the next Tick.
            double wake = now - _opt.MaxNetTestDelaySeconds + graceSeconds;
            if (wake < _ntBegin) _ntBegin = wake;
            _ntSendDue = now;
            _ntRefreshDue = now;
        }

        private void OnNetTestRes()
        {
            double now = _clock.Now;
            NetTestAnswers++;
            _ntBegin = now;
            // Round trip in seconds × 500 gives half of it in milliseconds: an answer 0.08 s after
            // the latest send gives 40. The time is measured from the most recent send, whichever
            // test the answer belongs to.
            SafeSetDelay((now - _ntLastSend) * 500);
        }

        private void SafeSetDelay(double delay)
        {
            // Zero or negative becomes 1, and anything above 999 becomes 999.
            if (delay <= 0) delay = 1;
            if (delay > 999) delay = 999;
            _ntDelay = delay;
        }

        private void ThrowIfDisposed()
        {
            if (_disposed) throw new ObjectDisposedException("TcpNetCmdIO");
        }
    }
}
