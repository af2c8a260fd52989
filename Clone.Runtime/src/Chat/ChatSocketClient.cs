using System;
using System.IO;
using Clone.Core.App.Wallet;
using Clone.Core.Chat;
using Clone.Core.Chat.Data;
using Clone.Core.Chat.Mock;
using Clone.Runtime.Lobby;
using Clone.Runtime.Windows;
using UnityEngine;

namespace Clone.Runtime.Chat
{
    /// <summary>
    /// The running chat, created when a window asks for it
    /// (ChatSocketClient.lua: there it is only made when someone calls
    /// OpenChatPage).
    /// </summary>
    public sealed class ChatSocketClient : MonoBehaviour
    {
        private static ChatSocketClient sInstance;
        private static FakeWallet sWallet;
        private static SessionInfo sSession;

        /// <summary>
        /// The mock server behind the running client; cleared whenever the
        /// chat is started here.
        /// </summary>
        public static MockChatServer Server { get; private set; }

        /// <summary>The lines the lobby strip keeps, newest last.</summary>
        private const int LobbyStripLines = 10;

        /// <summary>
        /// Print every message the server pushes; one line per push. The
        /// heart-beat acknowledgement is left out of the log, since it
        /// arrives on a fixed clock.
        /// </summary>
        public static bool LogLines;

        /// <summary>
        /// Dropped between tests: the chat keeps state across them otherwise.
        /// </summary>
        [RuntimeInitializeOnLoadMethod(RuntimeInitializeLoadType.SubsystemRegistration)]
        private static void ResetStatics()
        {
            sInstance = null;
            sWallet = null;
            sSession = null;
            Server = null;
            ChatContext.Current = null;
            LobbyChatUI.LiveLines = null;
        }

        /// <summary>
        /// Start the chat if it is not running. Without a live transport the
        /// chat refuses to connect rather than fall back to a mock.
        /// </summary>
        public static ChatContext EnsureStarted()
        {
            // The running chat is reused only while the wallet and the signed-in user are unchanged
            // and a context exists.
            if (sInstance != null && sWallet == CloneApp.Wallet && sSession == CloneApp.Session
                && ChatContext.Current != null)
            {
                return ChatContext.Current;
            }
            if (sInstance != null)
            {
                // join/leave flipped the wallet, or another login: drop the old chat outright
                ChatContext.Current?.Socket.OnDestroy();
                UnityEngine.Object.Destroy(sInstance.gameObject);
                sInstance = null;
            }

            // Outside live mode no factory is asked for, so the refusing factory below is always
            // used there.
            Core.Chat.Client.IChatTransportFactory factory = CloneApp.IsLive ? ChatLiveHook.Resolve()?.Invoke() : null;
            if (factory == null)
            {
                // No live transport installed: refuse to connect rather than
                // pick a mock the player would never notice.
                factory = new RefusedChatTransportFactory();
                Debug.LogError("[Clone chat] this player has no live chat transport: the chat cannot connect");
            }

            var go = new GameObject("ChatSocketClient (live)");
            // The client outlives scene loads so the connection keeps ticking between scenes.
            UnityEngine.Object.DontDestroyOnLoad(go);
            sInstance = go.AddComponent<ChatSocketClient>();
            sWallet = CloneApp.Wallet;
            sSession = CloneApp.Session;
            // Live start has no mock server, so any previous one is cleared.
            Server = null;

            var context = new ChatContext(new ChatHost(), factory, null, null, CloneApp.Clock)
            {
                // log every push, so an unwired handler shows up as a missing line
                onDispatched = name =>
                {
                    // The heartbeat reply is skipped because it arrives on a timer and would flood
                    // the log.
                    if (LogLines && name != "Chat_SC_HeartBeat_Pong")
                    {
                        Debug.Log("[Clone chat] <- " + name);
                    }
                },
            };
            ChatContext.Current = context;
            WireLobbyStrip(context);
            // loads the language's lock words too (ChatLock/Setting.lua)
            context.ChatLock.PullConfig();
            return context;
        }

        /// <summary>
        /// Point the lobby's chat strip at the running chat, and refresh it
        /// whenever a message lands, the history completes or the world list
        /// is refreshed.
        /// </summary>
        private static void WireLobbyStrip(ChatContext ctx)
        {
            // The strip pulls lines on demand; these events only tell it to refresh.
            LobbyChatUI.LiveLines = LobbyLines;
            ctx.ChatData.onAddChat.AddLuaCB((m, history) => LobbyChatUI.NotifyLiveLinesChanged());
            ctx.ChatData.onGetHistoryComplete.AddLuaCB(() => LobbyChatUI.NotifyLiveLinesChanged());
            ctx.ChatData.GetWorldData().onRefreshMsg.AddLuaCB(
                (list) => LobbyChatUI.NotifyLiveLinesChanged());
        }

        /// <summary>
        /// The world-chat lines the lobby strip shows: the newest ten, oldest
        /// first, each with who said it (LobbyChatUI.Lines).
        /// </summary>
        private static System.Collections.Generic.IList<(string Name,
            Core.Chat.Messages.Chat_EChatMsgType MsgType, string Content)> LobbyLines()
        {
            var lines = new System.Collections.Generic.List<(string Name,
                Core.Chat.Messages.Chat_EChatMsgType MsgType, string Content)>();
            var context = ChatContext.Current;
            if (context == null)
            {
                return lines;
            }
            foreach (ChatMsgStruct msg in LobbyChatRules.StripLines(
                         context.ChatData.GetWorldData().GetWorldChatList(), LobbyStripLines))
            {
                PlayerBasicInfo info = context.Players.GetInfo(msg.speakId);
                // A speaker with no known info shows a single space as name.
                lines.Add((info?.nickName ?? " ", msg.msgType, msg.chatContent));
            }
            return lines;
        }

        /// <summary>
        /// The callback behind the lobby chat-strip Chat button (ChatBtn.lua):
        /// open the chat and drop the unread dot.
        /// </summary>
        public static bool TestOpenChat(bool needAlert = false)
        {
            try
            {
                // Starting can throw InvalidOperationException; it is logged and reported as false
                // instead of propagating.
                return EnsureStarted().Socket.TestOpenChat(needAlert);
            }
            catch (InvalidOperationException ex)
            {
                Debug.LogError("[Clone chat] " + ex.Message);
                return false;
            }
        }

        /// <summary>
        /// Forget what a test left behind on disk: the saved ban list.
        /// </summary>
        public static void ResetSavedState()
        {
            try
            {
                if (File.Exists(ChatHost.BanFilePath))
                {
                    // Only IOException is caught; the reload below runs even when deletion failed.
                    File.Delete(ChatHost.BanFilePath);
                }
            }
            catch (IOException ex)
            {
                Debug.LogWarning("[Clone chat] could not delete the ban list: " + ex.Message);
            }
            ChatContext.Current?.Friends.GetMgrBans().ReloadPersistent();
        }

        private void Update()
        {
            // Leftover instances from an earlier start do nothing, so only one client ticks.
            if (sInstance != this)
            {
                return;
            }
            try
            {
                // Unscaled time keeps the chat running while game time is paused or slowed.
                ChatContext.Current?.Tick(Time.unscaledDeltaTime);
            }
            catch (InvalidOperationException ex)
            {
                Debug.LogError("[Clone chat] " + ex.Message);
            }
        }

        private void OnApplicationPause(bool pause)
        {
            if (sInstance == this)
            {
                ChatContext.Current?.Socket.OnApplicationPause(pause);
            }
        }

        private void OnDestroy()
        {
            if (sInstance != this)
            {
                return;
            }
            ChatContext.Current?.Socket.OnDestroy();
            sInstance = null;
        }
    }
}
