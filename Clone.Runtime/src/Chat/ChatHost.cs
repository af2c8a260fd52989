using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using Clone.Core.Chat;
using Clone.Core.Chat.Data;
using Clone.Runtime.Windows;
using Newtonsoft.Json.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Clone.Runtime.Chat
{
    /// <summary>The live body's answers to the chat library's questions. Everything the chat code
    /// used to reach through a global singleton (<c>userMgr</c>, <c>getText</c>, the window system,
    /// the chat config entries…) is asked here instead, of the one running client.</summary>
    internal sealed class ChatHost : IChatHost, IChatHostServices
    {
        /// <summary>Where the local mute list lives: a single file with a single shape.</summary>
        public static string BanFilePath =>
            Path.Combine(UnityEngine.Application.persistentDataPath, "BanPlayers.json");
        /// <summary>
        /// Read fresh on every access, so a new login's session is seen without resetting this
        /// object; null before login, which every member below allows for.
        /// </summary>
        private static SessionInfo S => CloneApp.Session;

        // ─── the player ───────────────────────────────────────────────────────────────

        public long SelfUserId => S?.UserId ?? 0;
        public string Token => S?.Token ?? "";
        public int VersionNo => (int)CloneApp.VersionNo;

        /// <summary>The chat server's entry from login data.</summary>
        private JToken ChatEntry => S?.GameLogin?["serverBaseInfoMap"]?["chat"];

        // An answer set through `SetChatServerIpPort` replaces the login entry.
        private string mHostOverride;
        private int? mPortOverride;

        /// <summary>
        /// An override wins over the login entry, even if the override is an empty host; with
        /// neither set the host is "" and the port 0.
        /// </summary>
        public string ChatServerHost => mHostOverride ?? (ChatEntry?["ip"]?.Value<string>() ?? "");
        public int ChatServerPort => mPortOverride ?? ChatEntry?["port"]?.Value<int>() ?? 0;

        /// <summary>
        /// The two overrides are set together and never cleared here, so a later login's chat entry
        /// stays hidden behind them.
        /// </summary>
        public void SetChatServerIpPort(string ip, int port)
        {
            mHostOverride = ip;
            mPortOverride = port;
        }

        /// <summary>`ReconnectServerMgr.ReqChatReconnectServerIpPort` — asks the server for a fresh
        /// chat server address.</summary>
        public void RequestChatIpPort(Action<bool, string, int> done)
        {
            var j = CloneApp.Send("server/getChatReconnectServer.do");
            // Success needs both a zero ret code and an ip in the data; a missing port still
            // counts as success and reports 0.
            bool ok = CloneApp.Ret(j) == 0 && j?["data"]?["ip"] != null;
            // On failure the callback gets a null ip and port 0, so callers must test the flag
            // before using either.
            done(ok, ok ? (string)j["data"]["ip"] : null, ok ? (int?)j["data"]["port"] ?? 0 : 0);
        }

        // ─── where the player is ──────────────────────────────────────────────────────

        private static string Scene => SceneManager.GetActiveScene().name;

        /// <summary>
        /// Scene names are matched exactly and case-sensitively; renaming a scene silently turns
        /// these flags false.
        /// </summary>
        public bool IsLoginOrStartUp => Scene == "Boot";
        public bool IsLobby => Scene == "LobbyScene";
        // The project means any table scene, not just a played one: the chat tabs are hidden in both.
        public bool IsBattle => SceneFlow.IsGameScene(Scene);
        public bool IsInGame => SceneFlow.IsGameScene(Scene);

        /// <summary>`ChatWorldBtnMgr`: the server has to allow world chat, the player has to be out of
        /// a private domain, and their own world-chat switch has to be on.</summary>
        public bool IsWorldChatOpen =>
            S != null && S.OpenWorldChat && !S.OpenPrivateDomain && PlayerSettingInfo.GetWorldChatSwitch() == 1;

        public int VipLevel => S?.VipLevel ?? 0;
        /// <summary>
        /// Without a wallet view the balance reads 0 rather than failing.
        /// </summary>
        public long JQ => CloneApp.WalletView?.Gold ?? 0L;   // the project's JQ is the gold balance
        /// <summary>
        /// Defaults to 1 rather than 0 when there is no session, so a scale is never zero.
        /// </summary>
        public long GoldScale => S?.GoldScale ?? 1L;

        private PlayerBasicInfo mSelf;
        public PlayerBasicInfo SelfInfo
        {
            get
            {
                // One instance is reused and refreshed on each read, so a caller holding the
                // reference sees later values too.
                mSelf ??= new PlayerBasicInfo();
                if (S != null)
                {
                    mSelf.userId = S.UserId;
                    mSelf.nickName = S.NickName;
                    mSelf.gender = S.SexType;
                    mSelf.level = S.Level;
                    mSelf.vipLevel = S.VipLevel;
                }
                // Set outside the session check: with no session the gold still updates while the
                // other fields keep their last values.
                mSelf.JQ = JQ;
                return mSelf;
            }
        }

        // ─── time, language, windows ──────────────────────────────────────────────────

        public double RealtimeSinceStartup => Time.realtimeSinceStartupAsDouble;

        public string Translate(string zhKey) => Lang.Tr(zhKey);
        public string FormatTranslate(string zhKey, params object[] args) => Lang.Tr(zhKey, args);

        public void ShowTips(string text)
        {
            // The window system may refuse, for example when not running; a toast then carries the
            // text so it is never lost.
            if (!WindowApi.ShowTips(text))
                Toast.Show(text);
        }

        public void ShowAlert(string text, Action onOk)
        {
            // In the toast fallback onOk is never invoked, so callers must not depend on it
            // running.
            if (!WindowApi.ShowAlert(text, onOk))
                Toast.Show(text);
        }

        /// <summary>Open one of the chat's own windows by the name the project gave it. A window with
        /// no registration is dropped with a note rather than guessed at.</summary>
        public void ShowWindow(string windowName)
        {
            // The rules decide first whether the window may open while a private domain is open.
            if (!ChatWindowRules.MayShow(windowName, privateDomainIsOpen: S?.OpenPrivateDomain == true))
                return;
            // Order matters: a registered window opens; an unregistered one outside the live
            // client toasts; only in the live client is it logged as absent.
            var sys = WindowSystem.Current;
            if (sys != null && WindowRegistry.Has(windowName)) { sys.Show(windowName); return; }
            if (!CloneApp.IsLive) { Toast.NotInCloneYet(windowName); return; }
            Debug.LogWarning($"[Clone chat] window '{windowName}' is not in this build");
        }

        public void HideWindow(string windowName)
        {
            var sys = WindowSystem.Current;
            // Hiding an inactive or unregistered window is a no-op rather than an error.
            if (sys != null && WindowRegistry.Has(windowName) && sys.UI.IsActiveWindow(windowName))
                sys.Hide(windowName);
        }

        public bool IsWindowActive(string windowName) =>
            WindowSystem.Current != null && WindowSystem.Current.UI.IsActiveWindow(windowName);

        public void ShowBlockWindow() => WindowApi.ShowBlockWindow();
        public void HideBlockWindow() => WindowApi.HideBlockWindow();

        /// <summary>`ChatAwardMgr`: the same `GetAwardWindow` the mail opens, told «你获得了赠送的
        /// 金币». A salary (`id` 0) is gold, so it reads the project's way: one icon, one amount.</summary>
        public void ShowGoldAward(long jq) =>
            GetAwardWindow.ShowAsync(win => win.SimpleSetInfo(0, jq), jq);

        /// <summary>`ChatGoldNoticeMgr.OnBtnClick`: open mail so the player can see the gold.</summary>
        public void OnSendGoldNotice()
        {
            // Switches mail to tab 1; only when that switch reports false is the mail list
            // fetched.
            if (!MailWindowData.SetCurType(1)) MailWindowData.GetMailInfo();
        }

        // ─── local mute list: BanPlayers.json ─────────────────────────────────────────

        /// <summary>Reads <see cref="BanFilePath"/>: an array of JSON-encoded strings, keyed
        /// <c>a</c>…<c>e</c>.</summary>
        public List<LocalBanPlayerStruct> LoadBans()
        {
            var list = new List<LocalBanPlayerStruct>();
            try
            {
                // A missing, empty or non-array file all yield an empty list; any parse error also
                // ends in an empty list, dropping entries read so far.
                if (!File.Exists(BanFilePath)) return list;
                string text = File.ReadAllText(BanFilePath, Encoding.UTF8);
                if (string.IsNullOrEmpty(text)) return list;
                var entries = JToken.Parse(text) as JArray;
                if (entries == null) return list;
                foreach (var entry in entries)
                {
                    // the project's array holds JSON-encoded strings, not nested arrays
                    if (entry.Type != JTokenType.String) continue;
                    // Each string is itself a JSON object; a bad one throws and is caught below,
                    // so one corrupt entry discards the whole list.
                    var o = JObject.Parse((string)entry);
                    list.Add(new LocalBanPlayerStruct
                    {
                        userId = o["a"]?.Value<long>() ?? 0,
                        avatarUrl = o["b"]?.Value<string>(),
                        avatarFrameId = o["c"]?.Type == JTokenType.Integer ? (int?)o["c"].Value<int>() : null,
                        nickName = o["d"]?.Value<string>(),
                        gender = o["e"]?.Type == JTokenType.Integer ? (int?)o["e"].Value<int>() : null,
                    });
                }
            }
            catch (Exception e)
            {
                Debug.LogWarning($"[Clone chat] ban list unreadable, starting empty: {e.Message}");
            }
            return list;
        }

        /// <summary>Written in the project's shape — one JSON-encoded string per entry.</summary>
        public void SaveBans(List<LocalBanPlayerStruct> bans)
        {
            var arr = new JArray();
            foreach (var p in bans)
            {
                if (p == null) continue;
                // Null fields are left out rather than written as null, which the loader's type
                // checks read back as null again.
                var o = new JObject { ["a"] = p.userId };
                if (p.avatarUrl != null) o["b"] = p.avatarUrl;
                if (p.avatarFrameId != null) o["c"] = p.avatarFrameId;
                if (p.nickName != null) o["d"] = p.nickName;
                if (p.gender != null) o["e"] = p.gender;
                // Stored as a string, e.g. "{\"a\":42}", to match the shape the loader expects.
                arr.Add(o.ToString(Newtonsoft.Json.Formatting.None));
            }
            // Only IOException is caught; other failures such as access denial still propagate to
            // the caller.
            try { File.WriteAllText(BanFilePath, arr.ToString(Newtonsoft.Json.Formatting.None), Encoding.UTF8); }
            catch (IOException e) { Debug.LogWarning($"[Clone chat] could not save the ban list: {e.Message}"); }
        }

        // ─── the data category — the three chat requests the library sends itself ─────

        /// <summary>`getForbiddenChatConfig` — the words the server has blocked, keyed by row id.
        /// A failure reports false and no rows.</summary>
        public void PullForbiddenChatConfig(Action<bool, Dictionary<int, string>> done)
        {
            var j = CloneApp.Send("config/getForbiddenChatConfig.do");
            // Any nonzero ret or non-array data reports false with a null dictionary, not an empty
            // one.
            var arr = CloneApp.Ret(j) == 0 ? j["data"] as JArray : null;
            if (arr == null) { done(false, null); return; }
            var rows = new Dictionary<int, string>();
            foreach (var row in arr)
            {
                if (row == null || row["id"] == null) continue;
                // Rows with a non-numeric id are skipped; a repeated id keeps the last content
                // seen.
                if (int.TryParse(row["id"].ToString(), out int id)) rows[id] = (string)row["content"];
            }
            done(true, rows);
        }

        /// <summary>`friend/sendOfflineMsg` — a private chat message kept for a friend who is not
        /// online; the answer's `sendState` is logged.</summary>
        public void SendFriendOfflineMsg(long friendUserId, string sendFriendMsg, int msgType)
        {
            var j = CloneApp.Send("friend/sendOfflineMsg.do", new Dictionary<string, string> {
                ["friendUserId"] = friendUserId.ToString(CultureInfo.InvariantCulture),
                ["sendFriendMsg"] = sendFriendMsg,
                ["msgType"] = msgType.ToString(CultureInfo.InvariantCulture),
            });
            // The send's result is only logged; a null reply is silently ignored.
            if (j != null) Log("ChatFriendOfflineSender:OnSuccess sendState: " + j["data"]?["sendState"]);
        }

        /// <summary>`report/reportBadContent` — reports a user's chat content.</summary>
        public void ReportBadContent(long reportUserId, string content, int reportType, int contentType) =>
            CloneApp.Send("report/reportBadContent.do", new Dictionary<string, string> {
                ["reportUserId"] = reportUserId.ToString(CultureInfo.InvariantCulture),
                ["content"] = content,
                ["reportType"] = reportType.ToString(CultureInfo.InvariantCulture),
                ["contentType"] = contentType.ToString(CultureInfo.InvariantCulture),
            });

        public void Log(string text) => Debug.Log($"[Clone chat] {text}");
        /// <summary>
        /// Errors go out as warnings, not as Unity errors.
        /// </summary>
        public void LogError(string text) => Debug.LogWarning($"[Clone chat] {text}");
    }
}
