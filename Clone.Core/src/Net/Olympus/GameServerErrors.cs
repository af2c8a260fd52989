/*
 * Maps error codes to user-facing behaviour. It decides which codes stay silent, what an alert and
 * its OK button lead to, and which message key and text an alert shows. PlugNetError wraps one
 * code with its text, its extra message and whether it came through the server alert path, and
 * forwards to these helpers.
 */
using System;
using System.Globalization;
using System.Net.Sockets;

namespace Clone.Core.Net.Olympus
{
    public static class GameServerErrors
    {
        public const int SocketClosed = -1;

        public const int NoValidRoom = -2;

        public const int RoomTypeNotMatch = -3;

        public const int NoCenterRes = -4;

        public const int SocketError = -5;

        public const int OtherLogin = 1;

        public const int ReconnectReject = 60;

        public const int HomeBackKickToLobby = 61;

        public const int CancelMatch = 62;

        public const int GameEndBackToLobby = 63;

        public const int GameEndDisconnect = 64;

        public const int AMatchSignUp = 65;

        public const int AMatchOutTime = 66;

        public const int ReconnectAgain = 200;

        public const int LoginAgain = 201;

        public const string DefaultTipKey = "网络连接不稳定，请重试";

        /// <summary>
        /// The unsigned casts turn each range test into a single comparison. code − 60 falls in
        /// 0..6 only for 60 to 66, and code − 200 falls in 0..1 only for 200 and 201. For 59, the
        /// difference −1 wraps to a huge unsigned value and the test fails.
        /// </summary>
        public static bool IsSilence(int code)
        {
            return (uint)(code - ReconnectReject) <= 6u || (uint)(code - ReconnectAgain) <= 1u;
        }

        public static bool IsUndoError(int code)
        {
            return code == GameEndDisconnect;
        }

        public static bool NeedReconnect(int code)
        {
            return code == SocketClosed || code == SocketError;
        }

        /// <summary>
        /// Every non-silent code shows an alert. Among silent codes, 200 reconnects and 64 does
        /// nothing. The rest (60 to 63, 65, 66 and 201) exit to the lobby.
        /// </summary>
        public static ServerAlertAction ShowServerAlert(int code)
        {
            if (!IsSilence(code))
            {
                return ServerAlertAction.ShowAlert;
            }

            if (code == ReconnectAgain)
            {
                return ServerAlertAction.ReconnectIo;
            }

            return IsUndoError(code) ? ServerAlertAction.None : ServerAlertAction.ExitToLobby;
        }

        /// <summary>
        /// For codes −1 and −5, the result is a reconnect when spinResponseOk is true and a return
        /// to login otherwise. Code 1 returns to login, and every other code returns to the lobby.
        /// </summary>
        public static AlertOkAction OnAlertOk(int code, bool spinResponseOk = true)
        {
            if (NeedReconnect(code))
            {
                return spinResponseOk ? AlertOkAction.ReconnectIo : AlertOkAction.ExitToLogin;
            }

            return code == OtherLogin ? AlertOkAction.ExitToLogin : AlertOkAction.ExitToLobby;
        }

        /// <summary>
        /// Returns a key for the translate function that AlertText receives. Codes without a case,
        /// such as −3, 0, 25, 27, 28 and 30 upward, fall back to DefaultTipKey.
        /// </summary>
        public static string TipKey(int code)
        {
            switch (code)
            {
                case SocketClosed:
                    return "与服务器断开连接";
                case NoValidRoom:
                    return "当前没有游戏房间，请稍后再试";
                case NoCenterRes:
                    return "获取游戏房间列表失败，请稍后再试";
                case SocketError:
                    return "与服务器的连接出现错误，请检查您的网络";
                case OtherLogin:
                    return "您的账号在其他地方登录，请重新登录";
                case 2:
                    return "您的游戏版本与服务器不匹配，请退出游戏并重新进入";
                case 3:
                    return "游戏房间已关闭，请选择其他房间";
                case 4:
                    return "游戏房间正在维护，请选择其他房间";
                case 5:
                    return "游戏房间正在维护，请选择其他房间";
                case 6:
                    return "房间满员，请稍后再试";
                case 7:
                    return "您本次登录已失效，请重新进入游戏";
                case 8:
                    return "数据获取失败，请重新进入游戏";
                case 9:
                    return "系统异常，请稍后再试";
                case 10:
                    return "当前金币不足";
                case 11:
                    return "系统异常，请稍后再试";
                case 12:
                    return "您有一场正在进行的游戏，请稍后再试";
                case 13:
                    return "系统异常，请稍后再试";
                case 14:
                    return "您的金币不足，请前往入场费更低的房间";
                case 15:
                    return "系统异常，请稍后再试";
                case 16:
                    return "您的金币过多，请前往更高级的房间";
                case 17:
                    return "系统异常，请稍后再试";
                case 18:
                    return "系统异常，请稍后再试";
                case 19:
                    return "系统异常，请稍后再试";
                case 20:
                    return "您已离开房间，不能继续游戏";
                case 21:
                    return "您已被房主请离房间";
                case 22:
                    return "该房间已满员";
                case 23:
                    return "没有找到该房间";
                case 24:
                    return "等待超时，房间已解散";
                case 26:
                    return "您逃跑过于频繁，请等一会再游戏";
                case 29:
                    return "当前筹码不足，无法继续比赛";
                default:
                    return DefaultTipKey;
            }
        }

        /// <summary>
        /// Codes 21 to 24 are shown without the error code line.
        /// </summary>
        public static bool IsNoErrorCodeCode(int code)
        {
            return code >= 21 && code <= 24;
        }

        /// <summary>
        /// For code 9 with extra text e, the result is the translated lead, then "\nError Code:9
        /// \n", then e. For code 22 it is the lead, a newline, then e. A null extra message counts
        /// as empty.
        /// </summary>
        public static string AlertText(int code, string extraMsg, Func<string, string> translate)
        {
            if (translate == null)
            {
                throw new ArgumentNullException("translate");
            }

            var lead = translate(TipKey(code));
            var extra = extraMsg ?? "";
            if (!IsNoErrorCodeCode(code))
            {
                return lead + "\nError Code:" + code.ToString(CultureInfo.InvariantCulture) + " \n" + extra;
            }

            return lead + "\n" + extra;
        }

        /// <summary>
        /// Walks the InnerException chain for up to 16 links and returns the error code name of the
        /// first SocketException it finds. For an AggregateException, each inner exception is
        /// searched in order by recursion, each search with its own 16-link limit, before the walk
        /// moves on to its InnerException. Returns an empty string when none is found.
        /// </summary>
        public static string SocketErrorName(Exception e)
        {
            for (var hops = 0; e != null && hops < 16; hops++, e = e.InnerException)
            {
                if (e is SocketException s)
                {
                    return s.SocketErrorCode.ToString();
                }

                if (e is AggregateException agg)
                {
                    foreach (var inner in agg.InnerExceptions)
                    {
                        var name = SocketErrorName(inner);
                        if (name.Length > 0)
                        {
                            return name;
                        }
                    }
                }
            }

            return "";
        }
    }

    public sealed class PlugNetError
    {
        public PlugNetError(int code, string text, bool throughServerAlert, string extraMsg = "")
        {
            Code = code;
            Text = text ?? "";
            ThroughServerAlert = throughServerAlert;
            ExtraMsg = extraMsg ?? "";
        }

        public int Code { get; }

        public string Text { get; }

        public bool ThroughServerAlert { get; }

        public string ExtraMsg { get; }

        public string AlertText(Func<string, string> translate)
        {
            return GameServerErrors.AlertText(Code, ExtraMsg, translate);
        }

        /// <summary>
        /// Only errors that came through the server alert path follow the silent-code rules; all
        /// others show an alert.
        /// </summary>
        public ServerAlertAction Action =>
            ThroughServerAlert ? GameServerErrors.ShowServerAlert(Code) : ServerAlertAction.ShowAlert;

        /// <summary>
        /// For example, a server error with code 1 and text t prints "server 1 t".
        /// </summary>
        public override string ToString()
        {
            return (ThroughServerAlert ? "server " : "client ") + Code + " " + Text;
        }
    }
}
