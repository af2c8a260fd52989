// Stand-in for the game's servers: the Olympus Center and game server.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Net;
using System.Net.Security;
using System.Net.Sockets;
using System.Security.Cryptography.X509Certificates;
using System.Threading;
using System.Threading.Tasks;
using Clone.Core.App.Backend;
using Clone.Core.Net.CmdIO;
using Clone.Core.Net.Live;
using Clone.Core.Net.Messages;
using Clone.Core.Net.Olympus;
using Clone.Core.Net.Wire;
using Clone.Core.Olympus;

namespace Clone.Stubs.GameServer
{
    /// <summary>
    /// The Olympus servers on loopback, over TLS with the stand-in's `localhost` certificate: the
    /// Center, which answers a login with the game server's address, and the game server, which
    /// logs the player in, keeps the line alive and serves the table through the project's
    /// <see cref="ZeusMockCmdServer"/>, one per player, its wallet the backend's carrying that
    /// player's own balances while the table deals (<see cref="MockHttpBackend.AsUser"/>). The API server's
    /// placement, re-entry and replay paths answer with these addresses and the free games played.
    /// </summary>
    public sealed class GameServers : IDisposable
    {
        public const string LoopbackIp = "127.0.0.1";
        public const string CenterRoomPath = "room/getCenterRoomInfo.do";
        public const string GameServerDataPath = "user/getGameServerData.do";

        static readonly Dictionary<StandIn, GameServers> sRunning = new Dictionary<StandIn, GameServers>();

        /// <summary>The requests the game server answers itself; the table's go to its ZeusMockCmdServer.</summary>
        static readonly MsgClassMap sOwn = new MsgClassMap("stand-in game server")
            .Add<AuthenReqDef>()
            .Add<CommonKeepAliveMsgDef>()
            .Add<NetworkTestReqDef>()
            .Add<SynAccountReqDef>()
            .Add<SyncPlayVipReqDef>();

        readonly MockHttpBackend _backend;
        readonly StandIn _standIn;
        readonly SslStreamCertificateContext _certificate;
        readonly TcpListener _center = new TcpListener(IPAddress.Loopback, 0);
        readonly TcpListener _game = new TcpListener(IPAddress.Loopback, 0);
        readonly CancellationTokenSource _stop = new CancellationTokenSource();
        readonly Dictionary<long, Seat> _tables = new Dictionary<long, Seat>();
        readonly List<Line> _lines = new List<Line>();
        readonly Stopwatch _clock = Stopwatch.StartNew();
        readonly List<JsonObject> _freeGames = new List<JsonObject>();
        /// <summary>The replay records record/getGameWinnerData.do serves: every free game played here.</summary>
        readonly MockReplayData _replays;

        GameServers(StandIn standIn)
        {
            _backend = standIn.Backend;
            _standIn = standIn;
            _certificate = SslStreamCertificateContext.Create(standIn.Ca.Leaf,
                new X509Certificate2Collection(standIn.Ca.Ca), offline: true);
            _center.Start();
            _game.Start();
            CenterPort = ((IPEndPoint)_center.LocalEndpoint).Port;
            GamePort = ((IPEndPoint)_game.LocalEndpoint).Port;
            _replays = MockReplayEndpoints.Register(_backend);
            _backend.RegisterEndpoint(CenterRoomPath, CenterRoom);
            _backend.RegisterEndpoint(GameServerDataPath, GameServerData);
            // The day's lucky winners in the game also list the free games played here, with their records.
            Func<HttpRequest, object> rankList = _backend.EndpointOf(MockSlotRankEndpoint.Path);
            _backend.RegisterEndpoint(MockSlotRankEndpoint.Path, r => DayLucky(r, rankList(r)));
            // A login while the player's round is open sends them straight back into it.
            Func<HttpRequest, object> gameLogin = _backend.EndpointOf(MockHttpBackend.GameLoginPath);
            _backend.RegisterEndpoint(MockHttpBackend.GameLoginPath, r =>
            {
                object answer = gameLogin(r);
                if (answer is JsonObject data && RoundOpen(r)) data.Add("needReconnect", true);
                return answer;
            });
            _ = Accept(_center, false);
            _ = Accept(_game, true);
        }

        /// <summary>Starts the Center and the game server of a stand-in and registers their paths.</summary>
        public static GameServers Start(StandIn standIn)
        {
            var servers = new GameServers(standIn);
            lock (sRunning) sRunning[standIn] = servers;
            return servers;
        }

        /// <summary>The game servers a stand-in started, or null.</summary>
        public static GameServers Of(StandIn standIn)
        {
            lock (sRunning) return sRunning.TryGetValue(standIn, out var s) ? s : null;
        }

        public static void Stop(StandIn standIn)
        {
            GameServers servers;
            lock (sRunning)
            {
                if (!sRunning.Remove(standIn, out servers)) return;
            }
            servers.Dispose();
        }

        public int CenterPort { get; }
        public int GamePort { get; }

        /// <summary>The player's table: the Olympus mock server that deals their spins, made on first use.</summary>
        public ZeusMockServer Table(long userId)
        {
            return SeatOf(userId).Cmd.Server;
        }

        Seat SeatOf(long userId)
        {
            lock (_tables)
            {
                if (!_tables.TryGetValue(userId, out Seat t))
                {
                    t = new Seat(new ZeusMockCmdServer(new ZeusMockServer(_backend.Wallet, (ulong)userId)));
                    _tables[userId] = t;
                }
                return t;
            }
        }

        /// <summary>Closes every open game server line, as a lost connection does; how many were open.</summary>
        public int DropGameLines()
        {
            List<Line> lines;
            lock (_lines) lines = _lines.FindAll(l => l.Game);
            foreach (Line l in lines) l.Close();
            return lines.Count;
        }

        public void Dispose()
        {
            _stop.Cancel();
            _center.Stop();
            _game.Stop();
            List<Line> lines;
            lock (_lines) lines = new List<Line>(_lines);
            foreach (Line l in lines) l.Close();
        }

        // ------------------------------------------------------------------ API paths

        /// <summary>room/getCenterRoomInfo.do: the Center of the room type asked for.</summary>
        object CenterRoom(HttpRequest r)
        {
            if (!int.TryParse(r.Get("roomType"), NumberStyles.Integer, CultureInfo.InvariantCulture, out int roomType)
                || roomType != GameCatalog.Olympus.RoomType)
                return new MockEndpointError(ServerReturnCode.MockEndpointNotImplemented,
                    "[stand-in] no Center serves room type " + r.Get("roomType"));
            return new JsonObject().Add("serverIp", LoopbackIp).Add("serverPort", CenterPort);
        }

        /// <summary>
        /// user/getGameServerData.do: where the player's open round is; a bare success when there
        /// is none.
        /// </summary>
        object GameServerData(HttpRequest r)
        {
            if (!RoundOpen(r)) return null;
            return new JsonObject()
                .Add("centerIp", LoopbackIp).Add("centerPort", CenterPort)
                .Add("gameIp", LoopbackIp).Add("gamePort", GamePort)
                .Add("roomType", GameCatalog.Olympus.RoomType);
        }

        /// <summary>Whether the request's user has a round open: a spin not dealt out, or free spins left.</summary>
        bool RoundOpen(HttpRequest r)
        {
            long.TryParse(r.Get("userId"), NumberStyles.Integer, CultureInfo.InvariantCulture, out long userId);
            Seat t;
            lock (_tables) _tables.TryGetValue(userId, out t);
            if (t == null) return false;
            lock (t) return t.Cmd.Server.SpinOpen || t.Cmd.Server.FreeTimes > 0;
        }

        /// <summary>
        /// rank/getGameRankList.do: Olympus's day lucky list (rank type 1) with the free games
        /// played here among its members, highest score first; every other list as it is.
        /// </summary>
        object DayLucky(HttpRequest r, object answer)
        {
            if (!(answer is JsonObject data) || r.Get("rankType") != "1"
                || r.Get("gameId") != GameCatalog.Olympus.GameId.ToString(CultureInfo.InvariantCulture)
                || !data.TryGet("members", out object listed) || !(listed is JsonArray members))
                return answer;
            var rows = new List<JsonObject>();
            foreach (object m in members) rows.Add((JsonObject)m);
            lock (_freeGames) rows.AddRange(_freeGames);
            rows.Sort((a, b) => Score(b).CompareTo(Score(a)));
            var sorted = new JsonArray();
            foreach (JsonObject row in rows) sorted.Add(row);
            return data.Add("members", sorted);
        }

        static long Score(JsonObject row)
        {
            return row.TryGet("score", out object score) && score is long l ? l : 0L;
        }

        /// <summary>
        /// A spin dealt out is reported to the lobby's boards: its bet counts as the day's play and
        /// adds its share to the hall's jackpot, a main spin's big win lists among the lucky winners,
        /// and a free game, once its last round is dealt, is kept as one replay record (the rounds of
        /// the main spin that opened it and of every free spin) and lists under the whole session's
        /// win, here and on the lobby's boards. A big win, main or free, is told in every player's chat.
        /// </summary>
        void OnSpinDealt(long userId, ZeusMockServer server)
        {
            ZeusRoundInfo last = server.LastRound;
            if (server.SpinOpen || last == null) return;
            RewardEndpoints boards = RewardEndpoints.Of(_backend);
            int[] grades = server.Config.BigWinGrades;
            long bet = server.TotalBetAt(server.SelectedBetIndex);
            if (last.GameType == ZeusWinRule.MainGame)
            {
                // The bet counts as the player's play-VIP experience too.
                _backend.PlayVipExp += bet;
                if (boards == null) return;
                boards.TodayPlay += bet;
                boards.Jackpot += bet * RewardEndpoints.JackpotSharePercent / 100;
                long win = ZeusBigWin.AmountTested(last.GameType, last.SpinWin, last.SpinMultiple, 0) + last.ScatterWin;
                if (last.FreeTimes == 0 && ZeusBigWin.Classify(win, bet, grades) != ZeusBigWinTier.None)
                {
                    boards.AddBigWin(GameCatalog.Olympus.GameId, userId, win, false);
                    TellBigWin(userId, win);
                }
                return;
            }
            if (last.FreeTimes != 0) return;
            int first = server.History.Count - 1;
            while (first > 0 && server.History[first].GameType == ZeusWinRule.FreeGame) first--;
            var rounds = new List<ZeusRoundInfo>();
            for (int i = first; i < server.History.Count; i++) rounds.AddRange(server.History[i].Rounds);
            ZeusRoundInfo opening = server.History[first].Last;
            long score = ZeusBigWin.AmountTested(opening.GameType, opening.SpinWin, opening.SpinMultiple, 0)
                + opening.ScatterWin + last.FreeTotalWin;
            _replays.Add(GameCatalog.Olympus.GameId, userId, score, new ZeusReplayRecord(
                new[] { grades[0], grades[1], grades[2] }, grades[3], bet, rounds).Encode());
            if (boards != null) boards.AddBigWin(GameCatalog.Olympus.GameId, userId, score, true);
            if (ZeusBigWin.Classify(score, bet, grades) != ZeusBigWinTier.None) TellBigWin(userId, score);
            // Listed as "user|second of the day" with its record.
            long second = DateTimeOffset.UtcNow.ToUnixTimeSeconds() % 86400;
            lock (_freeGames)
                _freeGames.Add(new JsonObject()
                    .Add("id", userId.ToString(CultureInfo.InvariantCulture) + "|" + second.ToString(CultureInfo.InvariantCulture))
                    .Add("score", score)
                    .Add("record", true));
        }

        /// <summary>
        /// The player's rank info: their places on Olympus's day and week lucky and win lists as
        /// rank/getGameRankList.do serves them (0 off a list), what they won today and this week,
        /// and the relief threshold: the table's least bet, below which they cannot play on.
        /// </summary>
        SlotClientRankInfoDef RankInfo(long userId, Seat seat)
        {
            ZeusMockServer table = seat.Cmd.Server;
            return new SlotClientRankInfoDef
            {
                iLuckyDayRankNum = PlaceOn(1, userId),
                iLuckyWeekRankNum = PlaceOn(2, userId),
                iWinDayRankNum = PlaceOn(3, userId),
                iWinWeekRankNum = PlaceOn(4, userId),
                llDayWinJQ = seat.Won(Day(), false),
                llWeekWinJQ = seat.Won(Day(), true),
                llForceJQ = table.TotalBetAt(table.Config.MinBetIndex),
            };
        }

        int PlaceOn(int rankType, long userId)
        {
            var query = new Dictionary<string, string>
            {
                ["rankType"] = rankType.ToString(CultureInfo.InvariantCulture),
                ["gameId"] = GameCatalog.Olympus.GameId.ToString(CultureInfo.InvariantCulture),
            };
            if (!(_backend.EndpointOf(MockSlotRankEndpoint.Path)(new HttpRequest(MockSlotRankEndpoint.Path, query)) is JsonObject data)
                || !data.TryGet("members", out object listed) || !(listed is JsonArray members))
                return 0;
            string mine = userId.ToString(CultureInfo.InvariantCulture) + "|";
            for (int i = 0; i < members.Count; i++)
                if (((JsonObject)members[i]).TryGet("id", out object id) && id is string s && s.StartsWith(mine, StringComparison.Ordinal))
                    return i + 1;
            return 0;
        }

        /// <summary>The server clock's day number.</summary>
        long Day()
        {
            return _backend.UnixSeconds / 86400;
        }

        /// <summary>
        /// The chat server's channel notice of a big win to every player (the lobby's marquee),
        /// sent apart from this thread: the table deals under the backend's lock, which the chat
        /// server takes under its own.
        /// </summary>
        void TellBigWin(long userId, long win)
        {
            string name = _backend.UserNameOf(userId);
            ChatServer chat = _standIn.Chat;
            if (chat != null) _ = Task.Run(() => chat.NoticeBigWin(userId, name, GameCatalog.Olympus.GameId, win));
        }

        // ------------------------------------------------------------------ lines

        async Task Accept(TcpListener listener, bool game)
        {
            while (!_stop.IsCancellationRequested)
            {
                TcpClient client;
                try { client = await listener.AcceptTcpClientAsync(_stop.Token); }
                catch (Exception) { return; }
                _ = Serve(client, game);
            }
        }

        async Task Serve(TcpClient client, bool game)
        {
            Line line = null;
            try
            {
                var tls = new SslStream(client.GetStream(), false);
                await tls.AuthenticateAsServerAsync(new SslServerAuthenticationOptions
                {
                    ServerCertificateContext = _certificate,
                }, _stop.Token);
                line = new Line(this, client, tls, game);
                lock (_lines) _lines.Add(line);
                var buffer = new byte[65536];
                var frames = new List<byte[]>();
                while (true)
                {
                    int n = await tls.ReadAsync(buffer, 0, buffer.Length, _stop.Token);
                    if (n <= 0) break;
                    frames.Clear();
                    FrameFault fault = line.Splitter.TryPush(buffer, 0, n, frames);
                    foreach (byte[] frame in frames) line.OnFrame(frame);
                    if (fault != FrameFault.None) break;
                }
            }
            catch (Exception)
            {
                // A line closed by either side, or a failed handshake, ends here.
            }
            finally
            {
                if (line != null)
                {
                    lock (_lines) _lines.Remove(line);
                    line.Close();
                }
                client.Dispose();
            }
        }

        /// <summary>One player's seat: the table's cmd server and, through it, the mock server that deals the spins.</summary>
        sealed class Seat
        {
            public Seat(ZeusMockCmdServer cmd) { Cmd = cmd; }
            public ZeusMockCmdServer Cmd { get; }

            /// <summary>What the table credited the player, by day number.</summary>
            public readonly Dictionary<long, long> WonByDay = new Dictionary<long, long>();

            /// <summary>What the player won on that day, or in its week (Monday to Sunday).</summary>
            public long Won(long day, bool week)
            {
                long won = 0;
                foreach (KeyValuePair<long, long> d in WonByDay)
                    if (week ? (d.Key + 3) / 7 == (day + 3) / 7 : d.Key == day) won += d.Value;
                return won;
            }
        }

        /// <summary>
        /// One client connection, Center or game. On the game server it is the table's link: the
        /// table's pushes become frames written in order, each after its delay.
        /// </summary>
        sealed class Line : IMockServerLink
        {
            readonly GameServers _owner;
            readonly TcpClient _client;
            readonly Stream _stream;
            readonly object _gate = new object();
            Task _tail = Task.CompletedTask;
            Seat _table;

            public Line(GameServers owner, TcpClient client, Stream stream, bool game)
            {
                _owner = owner;
                _client = client;
                _stream = stream;
                Game = game;
            }

            public bool Game { get; }
            public FrameSplitter Splitter { get; } = new FrameSplitter();
            public int UserId { get; private set; }
            public double Now { get { return _owner._clock.Elapsed.TotalSeconds; } }

            public void Push(NetMsg msg, double delaySeconds = 0d)
            {
                byte[] frame = GameWire.Frame(msg);
                double due = Now + Math.Max(0d, delaySeconds);
                lock (_gate) _tail = _tail.ContinueWith(_ => Write(frame, due)).Unwrap();
            }

            async Task Write(byte[] frame, double due)
            {
                double wait = due - Now;
                if (wait > 0) await Task.Delay(TimeSpan.FromSeconds(wait));
                try { await _stream.WriteAsync(frame, 0, frame.Length); }
                catch (Exception) { Close(); }
            }

            public void Close()
            {
                try { _stream.Dispose(); } catch (Exception) { }
                try { _client.Close(); } catch (Exception) { }
            }

            public void OnFrame(byte[] frame)
            {
                ushort id = FrameSplitter.PeekMsgId(frame);
                NetMsg msg;
                try
                {
                    if (sOwn.Create(id) != null) msg = GameWire.DecodeFrame(frame, sOwn);
                    else if (_table != null) msg = GameWire.DecodeFrame(frame, _table.Cmd.Requests);
                    else return;
                }
                catch (WireFormatException e)
                {
                    Console.Error.WriteLine("[stand-in game] message " + id + " dropped: " + e.Message);
                    return;
                }
                if (msg is AuthenReqDef auth)
                {
                    if (Game) Login(auth);
                    else RoomList();
                    return;
                }
                // Before the login nothing else is served.
                if (_table == null) return;
                switch (msg)
                {
                    case CommonKeepAliveMsgDef _:
                        return;
                    case NetworkTestReqDef _:
                        Push(new NetworkTestResDef());
                        return;
                    case SynAccountReqDef _:
                        // The order is confirmed; the client adds what it paid to the table's balance itself.
                        Push(new SynAccountResDef { cResult = 0 });
                        return;
                    case SyncPlayVipReqDef _:
                        Push(new SyncPlayVipResDef { cSuccess = 0 });
                        using (_owner._backend.AsUser(UserId))
                            Push(new PlayVipDataNoticeDef { llExp = _owner._backend.PlayVipExp });
                        return;
                }
                using (_owner._backend.AsUser(UserId))
                lock (_table)
                {
                    ZeusMockServer server = _table.Cmd.Server;
                    long credited = server.TotalCredited, exp = _owner._backend.PlayVipExp;
                    try
                    {
                        _table.Cmd.OnRequest(msg, this);
                    }
                    catch (InvalidOperationException e)
                    {
                        Console.Error.WriteLine("[stand-in game] " + e.Message);
                        return;
                    }
                    // After the sit-down the player's rank info; as they score, their score info;
                    // as their play-VIP experience grows, its notice.
                    if (msg is SitDownReqDef) Push(_owner.RankInfo(UserId, _table));
                    if (msg is SlotGameStartReqDef) _owner.OnSpinDealt(UserId, server);
                    long won = server.TotalCredited - credited, day = _owner.Day();
                    if (won > 0)
                    {
                        _table.WonByDay[day] = _table.Won(day, false) + won;
                        Push(new SlotRankScoreInfoDef
                        {
                            llRankScore = won,
                            llDayWinJQ = _table.Won(day, false),
                            llWeekWinJQ = _table.Won(day, true),
                            cSendRankScore = 1,
                            llNowExp = _owner._backend.PlayVipExp,
                        });
                    }
                    if (_owner._backend.PlayVipExp != exp)
                        Push(new PlayVipDataNoticeDef { llExp = _owner._backend.PlayVipExp });
                }
                // Leaving the table sends the player back to the lobby.
                if (msg is BGameExitMsgDef)
                    Push(new CommonClientResDef { iErrorID = GameServerErrors.GameEndBackToLobby });
            }

            /// <summary>The Center's answer: one room, the game server, its IPv4 address little-endian (octet 0 lowest).</summary>
            void RoomList()
            {
                byte[] ip = IPAddress.Parse(LoopbackIp).GetAddressBytes();
                var writer = new WireWriter();
                writer.Pack(new CenterServerResDef { iNum = 1 });
                writer.Pack(new ClientServerInfoDef
                {
                    iIP = (uint)(ip[0] | ip[1] << 8 | ip[2] << 16 | ip[3] << 24),
                    iPort = _owner.GamePort,
                });
                byte[] frame = GameWire.FrameBody(writer.ToArray());
                lock (_gate) _tail = _tail.ContinueWith(_ => Write(frame, 0d)).Unwrap();
            }

            /// <summary>The game login: the token must be the user's last login's; the answer asks for the sit-down.</summary>
            void Login(AuthenReqDef auth)
            {
                if (!_owner._backend.TokenIs(auth.iUserID, auth.szUserToken))
                {
                    // Code 7: this login is no longer valid.
                    Push(new AuthenResDef { cError = 7, iUserID = auth.iUserID });
                    return;
                }
                UserId = auth.iUserID;
                _table = _owner.SeatOf(UserId);
                Push(new AuthenResDef
                {
                    cError = 0,
                    iUserID = UserId,
                    iGameID = GameCatalog.Olympus.GameId,
                    iServerTime = (int)DateTimeOffset.UtcNow.ToUnixTimeSeconds(),
                });
                Push(new LoginResDef { cNeedSitDown = 1, iJQ = _owner._backend.BalancesOf(UserId).Gold });
                using (_owner._backend.AsUser(UserId))
                lock (_table) _table.Cmd.OnOpen(this);
            }
        }
    }
}
