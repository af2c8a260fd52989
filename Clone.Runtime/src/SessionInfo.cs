/*
 * Holds the signed-in user's identity and the raw JSON from three backend calls, and exposes
 * accessors that walk into that JSON with null-conditional lookups, falling back to fixed defaults
 * when any level is missing. Nothing is cached: every getter reads the current objects, so
 * assigning a new GameLogin, Hall or HallConfigs changes results at once. The synced time zone is
 * the only mutable derived state; FollowServerTimeZone writes it and TimeZone reads it through
 * Volatile, so a write from another thread is seen.
 */
using System;
using System.Threading;
using Newtonsoft.Json.Linq;

namespace Clone.Runtime
{
    /// The signed-in session, with typed accessors over the server's JSON.
    public sealed class SessionInfo
    {
        /// <summary>
        /// Marks that no server time zone has been synced; a sync of exactly int.MinValue reads as
        /// unsynced.
        /// </summary>
        private const int SYNC_UNDONE = int.MinValue;

        public long UserId;
        public string Token;
        public string AccountName;
        /// user/gameLogin.do `data`.
        public JObject GameLogin;
        /// user/getHallData.do `data`.
        public JObject Hall;
        /// user/getHallConfigs.do `data.configs`.
        public JObject HallConfigs;

        /// <summary>
        /// Each shortcut is null when its parent object or key is absent, which makes every
        /// accessor below fall back to its default.
        /// </summary>
        private JToken BackCtrl => GameLogin?["backControlParams"];
        private JToken GameCtrl => GameLogin?["gameControlParams"];
        private JToken UserData => Hall?["userData"];

        /// Ui.gold_scale
        public long GoldScale => BackCtrl?["gold_scale"]?.Value<long>() ?? 1;
        /// Ui.open_diamond
        public bool OpenDiamond => BackCtrl?["open_diamond"]?.Value<bool>() ?? false;
        /// Ui.contact_us_url
        public string ContactUsUrl => BackCtrl?["contact_us_url"]?.Value<string>() ?? "";
        /// Config.Controller.openGameJQRank
        public bool OpenGameJQRank => BackCtrl?["open_game_JQ_rank"]?.Value<bool>() ?? false;
        /// Config.Controller.openNewGameJQRank
        public bool OpenNewGameJQRank => BackCtrl?["open_new_game_JQ_rank"]?.Value<bool>() ?? false;
        /// Config.Controller.openPrivateDomain
        public bool OpenPrivateDomain => GameCtrl?["openPrivateDomain"]?.Value<bool>() ?? false;
        /// Config.Controller.openGoldGive
        public bool OpenGoldGive => GameCtrl?["openGoldGive"]?.Value<bool>() ?? false;
        /// Config.Controller.openWorldChat
        public bool OpenWorldChat => GameCtrl?["openWorldChat"]?.Value<bool>() ?? false;
        /// Config.Controller.openSupremeGift
        public bool OpenSupremeGift => GameCtrl?["openSupremeGift"]?.Value<bool>() ?? false;
        /// Config.Controller.openPartnerApply
        public bool OpenPartnerApply => GameCtrl?["openPartnerApply"]?.Value<bool>() ?? false;
        /// Config.Controller.openContactsAward
        public bool OpenContactsAward => GameCtrl?["openContactsAward"]?.Value<bool>() ?? false;
        /// gameLogin.do inviteInfo.openInvite
        public bool InviteOpen => GameLogin?["inviteInfo"]?["openInvite"]?.Value<bool>() ?? false;
        /// gameLogin.do inviteInfo.canBind
        public bool CanBindInvite => GameLogin?["inviteInfo"]?["canBind"]?.Value<bool>() ?? false;
        /// Offset in hours: the server-synced value once set, else gameLogin.do extraData.timeZone.
        public int TimeZone
        {
            get
            {
                int synced = Volatile.Read(ref mSyncedTimeZone);
                // A synced 3 gives 3; unsynced with extraData.timeZone 8 gives 8; with neither it
                // gives 0.
                return synced != SYNC_UNDONE ? synced : (GameLogin?["extraData"]?["timeZone"]?.Value<int>() ?? 0);
            }
        }

        /// <summary>
        /// No range check is made; passing int.MinValue returns TimeZone to the gameLogin fallback.
        /// </summary>
        public void FollowServerTimeZone(int hours) => Volatile.Write(ref mSyncedTimeZone, hours);

        /// gameLogin.do `timestamp`
        public long ServerTimestamp => GameLogin?["timestamp"]?.Value<long>() ?? 0;

        /// Ui.user_level
        public int Level => UserData?["userLevel"]?.Value<int>() ?? 1;
        /// Ui.nname
        public string NickName => UserData?["userName"]?.Value<string>() ?? "";
        /// Ui.sex_type
        public int SexType => UserData?["sexType"]?.Value<int>() ?? 1;
        /// <summary>
        /// Defaults to 0, while Level and SexType default to 1.
        /// </summary>
        public int VipLevel => UserData?["vipLevel"]?.Value<int>() ?? 0;

        /// A nested JSON object carried as a string inside gameLogin.do configs.
        public JObject HallGameGrid
        {
            get
            {
                // The grid arrives as a JSON string and is parsed anew on each read; JObject.Parse
                // throws on text that is not a JSON object.
                var raw = GameLogin?["configs"]?["hallGameGrid"]?.Value<string>();
                return string.IsNullOrEmpty(raw) ? null : JObject.Parse(raw);
            }
        }


        /// hallConfigs.base.hotNew[gameMode]
        public void IsHotNew(int gameMode, out bool hot, out bool isNew)
        {
            hot = false;
            isNew = false;
            var list = HallConfigs?["base"]?["hotNew"] as JArray;
            if (list == null)
                return;
            // The loop does not stop at a match, so with duplicate gameMode entries the last one
            // decides both flags.
            foreach (var it in list)
            {
                // An entry without gameMode yields null, which never equals an int, so it is
                // skipped.
                if (it["gameMode"]?.Value<int>() != gameMode)
                    continue;
                hot = it["isHot"]?.Value<bool>() ?? false;
                isNew = it["isNew"]?.Value<bool>() ?? false;
            }
        }

        /// getHallData.luckyWinnerData, only when winnerInfo has `hasRecord`.
        public JToken LuckyWinner
        {
            get
            {
                var lucky = Hall?["luckyWinnerData"];
                var winner = lucky?["winnerInfo"];
                // Returns the whole luckyWinnerData object, not just winnerInfo.
                return winner?["hasRecord"]?.Value<bool>() == true ? lucky : null;
            }
        }

        /// The lowest min-level over the games' rooms.
        public int MinLevelLimit(System.Collections.Generic.IEnumerable<int> gameModes)
        {
            int min = int.MaxValue;
            var cfg = GameLogin?["roomInfoConfigs"] as JArray;
            var limit = GameLogin?["roomLimitConfigs"] as JArray;
            // When either list is missing the result is 0, the same as finding no rooms.
            if (cfg == null || limit == null) return 0;
            foreach (int mode in gameModes)
            {
                foreach (var room in cfg)
                {
                    if (room["gameMode"]?.Value<int>() != mode) continue;
                    // Each room of the mode is joined to its limit entries by roomType.
                    int id = room["roomType"].Value<int>();
                    foreach (var lim in limit)
                    {
                        if (lim["roomType"]?.Value<int>() != id) continue;
                        // A limit entry without minLimitLevel counts as 0 and pulls the minimum to
                        // 0. Modes {5}, rooms 5→11 and 5→12, limits 11→3 and 12→2: the result is
                        // 2.
                        min = Math.Min(min, lim["minLimitLevel"]?.Value<int>() ?? 0);
                    }
                }
            }
            // int.MaxValue remaining means nothing matched, reported as 0.
            return min == int.MaxValue ? 0 : min;
        }
    
        /// <summary>
        /// Starts at the sentinel, so TimeZone uses the gameLogin value until the first sync.
        /// </summary>
        private int mSyncedTimeZone = SYNC_UNDONE;
    }
}
