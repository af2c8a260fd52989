/*
 * Sets up a single entry into Olympus and hands it out once. Prepare asks the backend for the
 * center address, and PrepareReenter asks for an open round's game server instead. Each resolves
 * that address through the live backend and keeps the host and port in shared static fields behind
 * the sReady flag. TakePlug then consumes that state, building a reconnect plug only when
 * PrepareReenter filled sReconnect. PlaceAgain repeats the center lookup for a reconnect and
 * returns its result without touching the shared fields, and ReenterDue answers at most once for
 * each session object.
 */
using System.Globalization;
using Clone.Core.App.Backend;
using Clone.Core.Net.Olympus;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Clone.Runtime
{
    /// The game's own entry into Olympus.
    public static class CloneLiveEntry
    {
        /// <summary>
        /// The game mode searched for in roomInfoConfigs, and also the fallback room type when no
        /// entry lists it.
        /// </summary>
        private const int OlympusGameMode = 2101;

        private static string sCenterHost;
        private static int sCenterPort;
        /// <summary>
        /// Set only after a successful resolve and cleared by both prepare methods and by TakePlug,
        /// so one prepare yields at most one plug.
        /// </summary>
        private static bool sReady;
        /// <summary>
        /// Non-null only after PrepareReenter succeeds; TakePlug reads it to choose the reconnect
        /// plug.
        /// </summary>
        private static GameReconnectInfo sReconnect;
        /// <summary>
        /// The session ReenterDue last answered for, compared by reference.
        /// </summary>
        private static SessionInfo sReenterAsked;

        /// Why the last entry attempt failed.
        public static string LastError { get; private set; }

        /// The room type configured for the game's mode in the login's `roomInfoConfigs`;
        /// the mode itself when none is listed.
        public static int OlympusRoomType(SessionInfo s)
        {
            // A missing or non-array list gives null, and an entry without gameMode counts as 0
            // and never matches. The first matching entry with a roomType wins: [{gameMode:2101,
            // roomType:7}] gives 7, and no match gives 2101.
            var cfg = s?.GameLogin?["roomInfoConfigs"] as JArray;
            if (cfg != null)
                foreach (var room in cfg)
                    if ((room["gameMode"]?.Value<int>() ?? 0) == OlympusGameMode && room["roomType"] != null)
                        return room["roomType"].Value<int>();
            return OlympusGameMode;
        }

        /// Asks room/getCenterRoomInfo.do for the center door and resolves it into a host and a port.
        public static bool Prepare(out string error)
        {
            // Cleared before any check, so a failed Prepare leaves nothing for TakePlug to
            // consume, and an earlier re-entry cannot turn this entry into a reconnect.
            sReady = false;
            sReconnect = null;
            error = null;
            var live = CloneApp.Live;
            var s = CloneApp.Session;
            if (live == null || s == null)
            {
                LastError = error = "no live session";
                return false;
            }

            var reply = CloneApp.Send("room/getCenterRoomInfo.do",
                new System.Collections.Generic.Dictionary<string, string> { ["roomType"] = OlympusRoomType(s).ToString(CultureInfo.InvariantCulture) }, true);
            if (reply == null)
            {
                LastError = error = "room/getCenterRoomInfo.do: network failed";
                return false;
            }
            // Any nonzero ret is a refusal, reported with the ret value and the reply's msg.
            if (CloneApp.Ret(reply) != 0)
            {
                LastError = error = "room/getCenterRoomInfo.do refused: ret " + CloneApp.Ret(reply) + " " + reply["msg"]?.Value<string>();
                return false;
            }

            // `data.serverIp` / `data.serverPort` are the answer's fields; `TryResolveCenter`
            // also takes a port carried in the host string itself.
            var data = reply["data"] as JObject;
            string host = data?["serverIp"]?.Value<string>();
            int port = data?["serverPort"]?.Value<int>() ?? 0;
            // The out arguments write straight into the shared host and port fields; on failure
            // sReady stays false, so TakePlug ignores them.
            if (!live.TryResolveCenter(host, port, out sCenterHost, out sCenterPort, out var why))
            {
                LastError = error = why;
                return false;
            }
            sReady = true;
            CloneApp.Note($"live entry: Center {sCenterHost}:{sCenterPort} for roomType {OlympusRoomType(s)}");
            return true;
        }

        /// Asks for the center door again and resolves it, for a reconnect.
        public static PlacementResult PlaceAgain()
        {
            var live = CloneApp.Live;
            var s = CloneApp.Session;
            if (live == null || s == null)
            {
                LastError = "no live session";
                // Refused with int.MinValue when there is no session, and with 0 when resolving
                // fails below.
                return PlacementResult.Refused(int.MinValue, LastError);
            }

            var reply = CloneApp.Send("room/getCenterRoomInfo.do",
                new System.Collections.Generic.Dictionary<string, string> { ["roomType"] = OlympusRoomType(s).ToString(CultureInfo.InvariantCulture) }, true);
            // The reply is re-serialized to compact JSON and parsed as a ServerReply for
            // SceneReconnect.Read; a null reply passes null together with the network-failure
            // text.
            var result = SceneReconnect.Read(
                reply == null ? null : ServerReply.Parse(reply.ToString(Formatting.None)),
                "room/getCenterRoomInfo.do: network failed");
            if (result.Outcome == PlacementOutcome.Placed)
            {
                // Only a placed result is resolved, and its raw center host and port are replaced
                // by the resolved pair.
                if (!live.TryResolveCenter(result.CenterHost, result.CenterPort, out var host, out var port, out var why))
                {
                    LastError = why;
                    return PlacementResult.Refused(0, why);
                }
                result = PlacementResult.Placed(host, port);
            }
            if (result.Outcome != PlacementOutcome.Placed)
                LastError = result.ToString();
            CloneApp.Note("live reconnect: placement again -> " + result?.ToString());
            return result;
        }

        /// Take the prepared entry as a plug, consuming it — each takes its own socket.
        /// Null, with LastError set, when nothing is prepared.
        public static IZeusPlug TakePlug()
        {
            var live = CloneApp.Live;
            var s = CloneApp.Session;
            if (!sReady || live == null || s == null)
            {
                // ??= keeps an earlier, more specific failure reason instead of overwriting it.
                LastError ??= "the entry was not prepared";
                return null;
            }
            // Cleared before the plug is built, so a second call without a new prepare returns
            // null.
            sReady = false;
            if (sReconnect != null)
            {
                sReconnect = null;
                // The reconnect plug receives the same resolved host and port for both of its
                // address pairs.
                return live.CreateOlympusReconnectPlug(sCenterHost, sCenterPort, sCenterHost, sCenterPort, (int)s.UserId, s.Token);
            }
            return live.CreateOlympusPlug(sCenterHost, sCenterPort, (int)s.UserId, s.Token);
        }

        /// True once per session when the login asks to rejoin an open round.
        public static bool ReenterDue()
        {
            var s = CloneApp.Session;
            // Returns false without recording anything when not live, so a later call can still
            // answer. Otherwise the session is recorded, and every later call for the same object
            // returns false.
            if (!CloneApp.IsLive || s == null || s == sReenterAsked)
                return false;
            sReenterAsked = s;
            // A missing needReconnect flag counts as false.
            return s.GameLogin?["needReconnect"]?.Value<bool>() ?? false;
        }

        /// Prepares an entry straight into the open round's game server.
        public static bool PrepareReenter(out string error)
        {
            sReady = false;
            sReconnect = null;
            error = null;
            var live = CloneApp.Live;
            var s = CloneApp.Session;
            if (live == null || s == null)
            {
                LastError = error = "no live session";
                return false;
            }

            var reply = CloneApp.Send("user/getGameServerData.do", null, true);
            // Null when the request fails or the reply holds no open round.
            var info = reply == null ? null : GameReconnectInfo.Parse(ServerReply.Parse(reply.ToString(Formatting.None)));
            if (info == null)
            {
                LastError = error = "user/getGameServerData.do: no open round";
                return false;
            }
            // An open round in any room other than the Olympus room type is refused rather than
            // joined.
            if (info.RoomType != OlympusRoomType(s))
            {
                LastError = error = "the open round is in room " + info.RoomType + ", not Olympus";
                return false;
            }
            // The game server address goes into the same shared fields that TakePlug reads.
            if (!live.TryResolveCenter(info.GameIp, info.GamePort, out sCenterHost, out sCenterPort, out var why))
            {
                LastError = error = why;
                return false;
            }
            // Stored only after every check passes, together with sReady.
            sReconnect = info;
            sReady = true;
            CloneApp.Note($"live re-entry: Game {sCenterHost}:{sCenterPort} for roomType {info.RoomType}");
            return true;
        }
    }
}
