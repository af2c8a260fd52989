/*
 * Holds the center server and game server endpoints and the room type needed to rejoin a game,
 * read from a server reply.
 */
using Clone.Core.App.Backend;

namespace Clone.Core.Net.Olympus
{
    public sealed class GameReconnectInfo
    {
        public GameReconnectInfo()
        {
        }

        public GameReconnectInfo(
            string centerIp,
            int centerPort,
            string gameIp,
            int gamePort,
            int roomType)
        {
            CenterIp = centerIp;
            CenterPort = centerPort;
            GameIp = gameIp;
            GamePort = gamePort;
            RoomType = roomType;
        }

        public string CenterIp { get; private set; }

        public int CenterPort { get; private set; }

        public string GameIp { get; private set; }

        public int GamePort { get; private set; }

        public int RoomType { get; private set; }

        /// <summary>
        /// Only a boolean true under needReconnect counts. A null reply, null data, a missing key
        /// or a non-boolean value such as a string all give false.
        /// </summary>
        public static bool NeedReconnect(ServerReply gameLogin)
        {
            if (gameLogin == null || gameLogin.Data == null)
            {
                return false;
            }

            return gameLogin.Data.TryGet("needReconnect", out var value) && value is bool need && need;
        }

        /// <summary>
        /// A missing, failed or dataless reply gives null, and missing numbers become 0. Only the
        /// game endpoint is checked. An empty game IP, or a port outside 1 to 65535 (such as 0 from
        /// a missing value, or 70000), yields null. The center fields are kept as read.
        /// </summary>
        public static GameReconnectInfo Parse(ServerReply reply)
        {
            if (reply == null || !reply.Success || reply.Data == null)
            {
                return null;
            }

            var info = new GameReconnectInfo
            {
                CenterIp = reply.Text("centerIp"),
                GameIp = reply.Text("gameIp"),
                CenterPort = (int)(reply.Long("centerPort") ?? 0),
                GamePort = (int)(reply.Long("gamePort") ?? 0),
                RoomType = (int)(reply.Long("roomType") ?? 0),
            };

            if (string.IsNullOrEmpty(info.GameIp) || info.GamePort < 1 || info.GamePort > 65535)
            {
                return null;
            }

            return info;
        }
    }
}
