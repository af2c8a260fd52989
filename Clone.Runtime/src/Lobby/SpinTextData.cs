using System.Collections.Generic;
using Clone.Core.App.SpinText;
using Clone.Runtime.Windows;
using Newtonsoft.Json;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Clone.Runtime.Lobby
{
    /// <summary>
    /// The session-local holder for the lobby news ticker's data.
    /// Every id and rule lives in Clone.Core.App.SpinText.DataCenterSpinText;
    /// this is only the re-bind shim: get "the instance for the current session", back-from-game
    /// flag handling, the localized Text builder, the wire base64 codec, and the
    /// channel-notice decode/encode.
    /// A new session must get a new instance with a fresh Poped set (the lua
    /// instance is recreated per login).
    /// </summary>
    public static class SpinTextData
    {
        /// <summary>
        /// The ticker's view of the running app: which features are on, whether a game scene is
        /// active, the known game types, and server time floored to whole seconds.
        /// </summary>
        sealed class Host : ISpinTextHost
        {
            public static readonly Host Instance = new Host();
            public bool OpenRankMatch => false;
            public bool OpenVip => true;
            /// <summary>
            /// Re-read from the active scene on every access, so it follows scene loads without any
            /// cached state.
            /// </summary>
            public bool IsInBGame => SceneFlow.IsGameScene(SceneManager.GetActiveScene().name);
            public bool IsKnownGameType(int gameType) => sGameTypes.Contains(gameType);
            public long ServerTimestamp =>
                Clone.Core.App.Clock.ServerTime.FloorSeconds(CloneApp.Clock);
        }

        /// <summary>Localized strings from the app dictionary (Lang.Tr).</summary>
        sealed class Words : ISpinTextLang
        {
            public static readonly Words Instance = new Words();
            public string TransLate(string zhKey) => Lang.Tr(zhKey);
            public string Format(string zhKey, params string[] args) => Lang.Tr(zhKey, args);
            public string PropName(long propId) => PropConfig.Get(propId)?.Name;
        }

        /// <summary>Known game type ids; the body of the host's IsKnownGameType.</summary>
        static readonly HashSet<int> sGameTypes = new HashSet<int>
        {
            0, 1, 2, 3, 4, 5, 6, 1000, 2000, 2101, 2200, 2300, 2400, 2500, 2600,
            2700, 2800, 2900, 3000, 3100, 3200, 3300, 3400, 3500, 3600, 3900,
            4400, 4406, 4601, 4801, 4802, 4804, 4806, 10000,
        };

        static DataCenterSpinText sInstance;
        static SessionInfo sFor;
        static bool sBackFromGame;
        static string sLastSceneName;

        /// <summary>
        /// SubsystemRegistration runs before the first scene loads, even when domain reload is off,
        /// so static state from an earlier play session is cleared here.
        /// </summary>
        [RuntimeInitializeOnLoadMethod(RuntimeInitializeLoadType.SubsystemRegistration)]
        static void ResetStatics()
        {
            sInstance = null;
            sFor = null;
            sBackFromGame = false;
            sLastSceneName = null;
            // Removing before adding keeps exactly one subscription when this runs again in the
            // same domain.
            SceneManager.activeSceneChanged -= OnSceneChanged;
            SceneManager.activeSceneChanged += OnSceneChanged;
            // idempotent rebind: a domain-free re-entry must not double-subscribe
            Clone.Core.Chat.Client.ChatMsgHandler.ChannelNotice -= OnChannelNoticeContent;
            Clone.Core.Chat.Client.ChatMsgHandler.ChannelNotice += OnChannelNoticeContent;
        }

        // a game scene -> lobby is back-from-game.
        static void OnSceneChanged(Scene from, Scene to)
        {
            // Only a game scene leading to LobbyScene sets the flag; nothing here clears it except
            // a new session in Get.
            string fromName = from.IsValid() ? from.name : sLastSceneName;
            sLastSceneName = to.name;
            if (fromName != null && SceneFlow.IsGameScene(fromName) && to.name == "LobbyScene")
            {
                sBackFromGame = true;
            }
        }

        public static bool IsBackFromGame => sBackFromGame;

        /// <summary>
        /// Returns one instance per session object: a different or null session replaces it, and
        /// the back-from-game flag is cleared with it.
        /// </summary>
        public static DataCenterSpinText Get()
        {
            SessionInfo si = CloneApp.Session;
            // Sessions are compared by reference, so a re-created session with the same content
            // still gets a fresh instance.
            if (sInstance == null || sFor != si)
            {
                sInstance = new DataCenterSpinText(Host.Instance);
                sFor = si;
                sBackFromGame = false; // a new/cleared session loads fresh
            }
            return sInstance;
        }

        /// <summary>The session's chip pref, 1 with no session (never 0: the
        /// formatter's division).</summary>
        public static long GoldScale => CloneApp.Session?.GoldScale ?? 1;

        /// <summary>The entry's localized Text, with a pref in scope.</summary>
        public static string TextOf(SpinTextInfo info) => info.Text(Words.Instance, GoldScale);

        /// <summary>Decodes a chat channel notice Content into the right chat msg shape.</summary>
        public static void OnChannelNoticeContent(string content)
        {
            // The channel wraps the JSON in quotes, so sub is set to strip them.
            ChatChannelMsg m = DecodeChatChannelBaseMsg(content, sub: true);
            if (m != null)
            {
                Get().OnChannelNotice(m);
            }
        }

        /// <summary>rawStr parse: backslashes dropped, the wrapping quotes cut when
        /// sub is set; szUserName is base64-decoded, and kept as it is when it is
        /// not valid base64.</summary>
        public static ChatChannelMsg DecodeChatChannelBaseMsg(string rawStr, bool sub)
        {
            if (rawStr == null) return null;
            // Every backslash is removed, not just the quote escapes, so a backslash inside a
            // value is lost too.
            string content = rawStr.Replace("\\", "");
            if (sub)
            {
                // Fewer than two characters cannot hold both wrapping quotes.
                if (content.Length < 2)
                    return null;
                // Example: "\"{...}\"" becomes "{...}" once the backslashes and the outer quotes
                // are removed.
                content = content.Substring(1, content.Length - 2);
            }

            Newtonsoft.Json.Linq.JObject jm;
            try
            {
                // Any parse failure is logged and gives null, so the caller drops the notice.
                jm = Newtonsoft.Json.Linq.JObject.Parse(content);
            }
            catch (System.Exception e)
            {
                Debug.LogWarning("[Clone spintext] channel notice is not JSON: " + e.Message);
                return null;
            }

            // a missing szUserName gives ""
            string szUserName = (string)jm["szUserName"] ?? "";
            // Only a non-empty name is decoded; for example "QUJD" becomes "ABC".
            if (szUserName != "")
            {
                // invalid base64 stays as it is
                try { szUserName = System.Text.Encoding.UTF8.GetString(System.Convert.FromBase64String(szUserName)); }
                catch (System.FormatException) { }
            }

            // Each missing or null field takes its default, so a partial notice still decodes.
            return new ChatChannelMsg
            {
                iNoticeType = (int?)jm["iNoticeType"] ?? 0,
                iUserID = (long?)jm["iUserID"] ?? 0,
                szIconURL = (string)jm["szIconURL"] ?? "",
                szUserName = szUserName,
                iAwardType = (int?)jm["iAwardType"] ?? 0,
                iHeadIconID = (int?)jm["iHeadIconID"] ?? 0,
                iGame = (int?)jm["iGame"] ?? 0,
                // a missing or null iSexType maps to 1
                iSexType = (int?)jm["iSexType"] ?? 1,
                iVipExp = (long?)jm["iVipExp"] ?? 0,
                iPropNum = (long?)jm["iPropNum"] ?? 0,
                llBackJQ = (long?)jm["llBackJQ"] ?? 0,
                awardNum = (long?)jm["awardNum"] ?? 0,
                llPlayVipExp = (long?)jm["llPlayVipExp"] ?? 0,
                rank = (int?)jm["rank"] ?? 0,
            };
        }

        /// <summary>The JSON body the client sends as Content: base64 szUserName, every
        /// field always present, wrapped in the raw quotes and quote-escaped like all
        /// wire strings. It round-trips DecodeChatChannelBaseMsg.</summary>
        public static string EncodeContent(ChatChannelMsg m)
        {
            // Every field is written even at its default, so the decoder never falls back to a
            // default on this path.
            var body = new Newtonsoft.Json.Linq.JObject
            {
                ["iNoticeType"] = m.iNoticeType,
                ["iUserID"] = m.iUserID,
                ["szIconURL"] = m.szIconURL,
                ["szUserName"] = System.Convert.ToBase64String(
                    System.Text.Encoding.UTF8.GetBytes(m.szUserName ?? "")),
                ["iAwardType"] = m.iAwardType,
                ["iHeadIconID"] = m.iHeadIconID,
                ["iGame"] = m.iGame,
                ["iSexType"] = m.iSexType,
                ["iVipExp"] = m.iVipExp,
                ["iPropNum"] = m.iPropNum,
                ["llBackJQ"] = m.llBackJQ,
                ["awardNum"] = m.awardNum,
                ["llPlayVipExp"] = m.llPlayVipExp,
                ["rank"] = m.rank,
            };
            // The quotes are escaped, then the body is wrapped; the decoder removes the
            // backslashes and cuts the wrapping quotes.
            return "\"" + body.ToString(Formatting.None).Replace("\"", "\\\"") + "\"";
        }

        // ---- the synthetic banner/own-win entries --------------------------------

        /// <summary>The lobby-once entry (only on enter, never back-from-game): the
        /// local-VIP banner or the math-winner notice, added at most once per
        /// instance.</summary>
        public static void AddLobbyLocalVipOrMath()
        {
            // The back-from-game check comes first so a return from a game marks nothing as added.
            if (IsBackFromGame) return; // only at enter, never back-from-game
            var d = Get();
            // TryMarkAdded runs before the add, so once it has returned false the entry is never
            // added again for this instance.
            if (!d.TopSpinText.TryMarkAdded()) return;
            SessionInfo s = CloneApp.Session;
            d.TopSpinText.AddVipBannerOrMathWinner(d,
                s != null ? s.VipLevel : 0, false, false, s?.NickName ?? "", "", 4000, 0L, 0);
        }

        /// <summary>Only in a game scene: the synthetic own win (game 2101, award 0).</summary>
        public static void AddLocalTopSpinTextInfo()
        {
            // Outside a game scene this does nothing.
            if (!SpinTextData.Host.Instance.IsInBGame) return;
            SessionInfo s = CloneApp.Session;
            var d = Get();
            d.TopSpinText.AddVipBannerOrMathWinner(d,
                s != null ? s.VipLevel : 0, true, true, s?.NickName ?? "", "", 4000, 0L, 2101);
        }

        // ---- login broadcast

        /// <summary>The login broadcast decision: only when NOT coming back from a
        /// game and the account's pref VIP level reaches the config floor.</summary>
        public static bool ShouldLoginBroadcast(bool backFromGame, int playVipLevel,
                                                int minLoginBroadcastLevel) =>
            !backFromGame && playVipLevel >= minLoginBroadcastLevel;

        /// <summary>The min VIP level that shows login-broadcast marquees (the VIP
        /// config's index+1): derived at the call site from config rows rather than
        /// stored.</summary>
        private static int MinLoginBroadcastLevel()
        {
            // The first config row with loginBroadcast set decides the level; rows after it are
            // not read.
            var levels = PlayVipData.Levels;
            for (int i = 0; i < levels.Count; i++)
            {
                if (levels[i].loginBroadcast)
                {
                    // The level is 1-based: a match at index 0 means VIP level 1.
                    return i + 1;
                }
            }
            // int.MaxValue means no level can reach the floor, so ShouldLoginBroadcast is false.
            return int.MaxValue; // no config row lights it up: nothing shows
        }

        /// <summary>Adds the login-broadcast notice for the current account.</summary>
        public static void AddLoginBroadcast()
        {
            int minLv = MinLoginBroadcastLevel();
            if (!ShouldLoginBroadcast(IsBackFromGame,
                    PlayVipData.PlayVipLevelOfAccount, minLv))
            {
                return;
            }

            // With no session, the notice carries user id 0, an empty name and sex type 1.
            SessionInfo s = CloneApp.Session;
            var d = Get();
            var m = new ChatChannelMsg { iHeadIconID = 4000 };
            m.iSexType = s?.SexType ?? 1;

            m.iNoticeType = 11000;
            m.iUserID = s != null ? s.UserId : 0;
            m.llPlayVipExp = PlayVipData.Exp;
            // Any missing link in the Hall userData chain gives an empty icon URL instead of
            // throwing.
            m.szIconURL = s?.Hall?["userData"]?["iconUrl"]?.ToString() ?? "";
            m.szUserName = s?.NickName ?? "";
            // Goes straight into the instance, bypassing the wire decode.
            d.OnChannelNotice(m);
        }
    }
}
