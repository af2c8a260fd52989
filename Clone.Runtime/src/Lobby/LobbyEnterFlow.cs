/*
 * Coordinates what happens when the lobby appears. Lazily created rule objects for the deep-link
 * queue, friend-room link, offline messages, robot chat and an enter counter live in static
 * fields, and ResetStatics clears them on subsystem registration. Start and OnShow both call Hook
 * first, which subscribes to the slot-game events only once. Start then runs the queued deep
 * links, while OnShow counts the entry, decodes a pending friend-room link and refreshes offline
 * messages. OnEnterLobby builds a snapshot of session and wallet values for the robot rule and
 * sends one chat command per send it returns. ReceiveFriendOffline and ReceiveDeepLink parse
 * incoming JSON strings and hand the results to these rules.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Clone.Core.App;
using Clone.Core.App.Backend;
using Clone.Core.App.Lobby;
using Clone.Core.App.Numbers;
using Clone.Core.App.RedDots;
using Clone.Core.App.Wallet;
using Clone.Core.Chat;
using Clone.Core.Chat.Data;
using Clone.Core.Chat.Messages;
using Clone.Core.Chat.Wire;
using Clone.Runtime.Chat;
using Clone.Runtime.Slot;
using Clone.Runtime.Windows;
using Newtonsoft.Json.Linq;
using RTLTMPro;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Clone.Runtime.Lobby
{
    public static class LobbyEnterFlow
    {
        /// <summary>
        /// Backing fields for the lazy properties below; each stays null until its first access and
        /// is set back to null by ResetStatics.
        /// </summary>
        static DeepLinkQueue sDeepLinks;
        static FrdRoomDeepLink sFrdLink;
        static OfflineMsgRule sOffline;
        static RobotChatSenderRule sRobot;
        static EnterLobbyCounter sCount;
        /// <summary>
        /// Guards Hook so the slot-event handlers are added once; without it each Start or OnShow
        /// would add another pair of handlers.
        /// </summary>
        static bool sHooked;

        /// <summary>Raised at the start of every <see cref="OnEnterLobby"/>.</summary>
        public static event Action EnterLobby;

        public static int EnterLobbyCount => Counter.Count;
        public static int DeepLinkQueued => DeepLinks.Count;

        /// <summary>
        /// Gives how many times NotInClone was called with exactly this text, or 0 if it never was.
        /// </summary>
        public static int ToastsFor(string name) =>
            sToasts.TryGetValue(name, out int n) ? n : 0;
        static readonly Dictionary<string, int> sToasts = new Dictionary<string, int>();

        /// <summary>
        /// SubsystemRegistration runs before the first scene loads, so statics kept from an earlier
        /// play session (possible when domain reload is off) don't carry over; clearing EnterLobby
        /// also drops that session's subscribers.
        /// </summary>
        [UnityEngine.RuntimeInitializeOnLoadMethod(UnityEngine.RuntimeInitializeLoadType.SubsystemRegistration)]
        static void ResetStatics()
        {
            sDeepLinks = null;
            sFrdLink = null;
            sOffline = null;
            sRobot = null;
            sCount = null;
            sHooked = false;
            EnterLobby = null;
            sToasts.Clear();
        }

        // Binds to the active scene.
        static bool IsLobbyScene() => SceneManager.GetActiveScene().name == "LobbyScene";

        /// <summary>
        /// The queue is given IsLobbyScene as its scene check, and a callback that ignores its data
        /// argument and goes to NotInClone.
        /// </summary>
        public static DeepLinkQueue DeepLinks =>
            sDeepLinks ?? (sDeepLinks = new DeepLinkQueue(IsLobbyScene, data =>
                NotInClone("chat-room deep link (group E, JOIN_RTC_ROOM)")));

        /// <summary>
        /// Uses the app clock as its time source; the join callback ignores room and password and
        /// goes to NotInClone.
        /// </summary>
        public static FrdRoomDeepLink FrdLink => sFrdLink ??= new FrdRoomDeepLink(
            () => CloneApp.Clock.Now,
            (room, pwd) => NotInClone("friend-room join (dropped games)"));

        /// <summary>
        /// The user id is 0 without a session; a player counts as known only when a chat context
        /// exists and has info for that id; the last callback goes to NotInClone and returns false.
        /// </summary>
        public static OfflineMsgRule Offline => sOffline ??= new OfflineMsgRule(
            () => CloneApp.Session == null ? 0L : CloneApp.Session.UserId,
            id => ChatContext.Current != null && ChatContext.Current.Players.GetInfo(id) != null,
            content => NotInClone("friend-room join from a shared offline message (dropped games)"),
            id =>
            {
                NotInClone("018 ChatWindow (private chat from an offline message, group E)");
                return false;
            });

        public static RobotChatSenderRule Robot => sRobot ?? (sRobot = new RobotChatSenderRule());
        static EnterLobbyCounter Counter => sCount ?? (sCount = new EnterLobbyCounter());

        /// <summary>
        /// Increments the per-text count that ToastsFor reads before showing the toast, so two
        /// calls with the same text make ToastsFor(what) return 2.
        /// </summary>
        static void NotInClone(string what)
        {
            sToasts[what] = (sToasts.TryGetValue(what, out int n) ? n : 0) + 1;
            Toast.NotInCloneYet(what);
        }

        // Runs once: binds the slot events.
        static void Hook()
        {
            if (sHooked) return;
            sHooked = true;

            SlotEvents.GetJackpot += (bet, win) =>
            {
                // Without a chat context the sell limit passed is long.MaxValue.
                Robot.OnGetJackpot(bet, win, ChatContext.Current != null ? ChatContext.Current.sellMinLimit : long.MaxValue);
            };
            // Entering a game scene is reported to both the robot rule and the friend-room link.
            SlotEvents.GameSceneInitComplete += (playType, rule) =>
            {
                Robot.OnEnterGame();
                FrdLink.OnEnterGame();
            };
        }

        /// <summary>
        /// Either Start or OnShow may run first, so both call Hook, and its flag makes the later
        /// call do nothing.
        /// </summary>
        public static void Start()
        {
            Hook();
            DeepLinks.Do();
        }

        public static void OnShow()
        {
            Hook();
            Counter.Add();
            FrdLink.DecodeDeepLinkMsg();
            GetFriendOfflineMsg();
        }

        /// <summary>Sends the robot-chat requests through the chat socket.</summary>
        public static void OnEnterLobby()
        {
            // Subscribers run before the snapshot is built, so anything they change in the session
            // or wallet is seen by the robot rule.
            EnterLobby?.Invoke();

            var s = CloneApp.Session;
            var cbp = s?.GameLogin?["backControlParams"];
            // open_robot_chat counts only when it is a JSON boolean true; a missing key, a string
            // or a number all give false.
            JToken onv = cbp?["open_robot_chat"];
            // Snapshot for the robot rule: AllJQ is 0 without a wallet view, and both relief flags
            // are always false here.
            var lobby = new RobotChatSenderRule.Lobby
            {
                CommonPrivilege = UserProfileData.CommonPrivilege,
                OpenRobotChat = onv != null && onv.Type == JTokenType.Boolean && (bool)onv,
                AllJQ = CloneApp.WalletView == null ? 0L : CloneApp.WalletView.JQ,
                IsReliefJQ = false,
                HasReliefTimes = false,
                GoldGiveOpen = s != null && s.OpenGoldGive,
            };
            // Each RobotChatSend returned becomes one NeedAdvertisingRobot command: Lose maps to
            // advertising type 3, and any other value maps to 4.
            foreach (var send in Robot.OnEnterLobby(lobby))
            {
                var ctx = ChatContext.Current;
                // The chat context is read again for each send; when it is missing, that send is
                // dropped, not queued.
                if (ctx == null)
                {
                    continue;
                }
                var cmd = new Chat_CS_NeedAdvertisingRobot_Cmd
                {
                    user_id = (int)ctx.Host.SelfUserId,
                    adverstising_type = send == RobotChatSend.Lose ? 3 : 4,
                };
                ctx.Socket.SendChatMsg(cmd);
            }
        }

        // In the editor the offline messages are reset to none.
        public static void GetFriendOfflineMsg()
        {
            // Outside the editor this call has no effect, so OnShow and resuming leave the info as
            // ReceiveFriendOffline last set it.
            if (UnityEngine.Application.isEditor)
            {
                Offline.SetInfo(null);
            }
        }

        public static void OnApplicationPause(bool paused)
        {
            // Only resuming (paused is false) refreshes the offline info; going to the background
            // does nothing.
            if (paused)
            {
                return;
            }
            GetFriendOfflineMsg();
        }

        /// <summary>Parses an offline message as JSON
        /// {error, selfId, friendId, chatMsgType, chatContent}.</summary>
        public static void ReceiveFriendOffline(string json)
        {
            // A null or empty json still passes a fresh message with no fields set to SetInfo,
            // unlike the null that GetFriendOfflineMsg passes.
            var msg = new FriendOfflineMsg();
            if (!string.IsNullOrEmpty(json))
            {
                // JObject.Parse throws on malformed JSON or a non-object root, and no exception is
                // caught here.
                var o = JObject.Parse(json);
                // error is true whenever the key holds any non-null value, so "error": 0 or
                // "error": "" also set it.
                msg.error = o["error"] != null && o["error"].Type != JTokenType.Null;
                msg.selfId = o["selfId"] != null ? o["selfId"].Value<long>() : 0L;
                msg.friendId = o["friendId"] != null ? o["friendId"].Value<long>() : 0L;
                msg.chatMsgType = o["chatMsgType"] != null ? o["chatMsgType"].Value<int>() : 0;
                msg.chatContent = o["chatContent"] != null ? (string)o["chatContent"] : "";
            }
            Offline.SetInfo(msg);
        }

        /// <summary>Type 1 feeds the friend-room join state; everything else queues
        /// into the deep-link queue.</summary>
        public static void ReceiveDeepLink(string query)
        {
            // Empty input, or an object without deepLinkType, is ignored.
            if (string.IsNullOrEmpty(query))
            {
                return;
            }
            JObject decs = JObject.Parse(query);
            if (decs["deepLinkType"] == null)
            {
                return;
            }
            int type = decs["deepLinkType"].Value<int>();
            if (type == 1)
            {
                // The active scene's name is turned into the scene-state flags for the friend-room
                // link; LastSceneEmpty is always false here.
                var scene = SceneManager.GetActiveScene();
                string name = scene.name;
                // roomId and pwd go through ToString, so a number 123 becomes "123"; a missing
                // deadTime becomes 0.
                FrdLink.SaveMsgAndTryJoin(
                    new FrdRoomDeepLinkMsg
                    {
                        roomId = decs["roomId"] != null ? decs["roomId"].ToString() : null,
                        pwd = decs["pwd"] != null ? decs["pwd"].ToString() : null,
                        deadTime = decs["deadTime"] != null ? decs["deadTime"].Value<double>() : 0,
                    },
                    new FrdRoomSceneState
                    {
                        IsInLogin = name == "LoginScene",
                        LastSceneEmpty = false,
                        IsInGame = SceneFlow.IsGameScene(name),
                        IsInLobby = name == "LobbyScene",
                    });
            }
            else
            {
                // The data token is passed as it is and is null when the query has no data key.
                DeepLinks.SaveQuery(new DeepLinkQuery { deepLinkType = type, data = decs["data"] });
            }
        }
    }
}
