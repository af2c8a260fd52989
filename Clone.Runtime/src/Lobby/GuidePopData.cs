/*
 * Reads lobby guide-popup settings out of the current session's login JSON, caches one recover
 * amount per session, and keeps the WhatsApp prompt state in PlayerPrefs under per-user keys. The
 * config getters all go through GameControlParams, so they return null or false when there is no
 * session, no login data or no params object. VipRecoverJQ and SetVipRecoverJQ call Bind first, so
 * switching to a new session object drops the cached value. The WhatsApp members work as one
 * cycle: WhatsAppIsPop decides from the open flag, the jumped flag and the pop count,
 * WhatsAppOnPop counts a display, WhatsAppJump marks the jump, and ResetSavedWhatsAppState clears
 * all three.
 */
using System;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using UnityEngine;

namespace Clone.Runtime.Lobby
{
    // GuidePopData.lua, one static class: session copies, player prefs, config getters,
    // WhatsApp rules.
    public static class GuidePopData
    {
        public const string WhatsAppJumpStateKey = "WhatsAppJumpState";
        /// <summary>
        /// Holds the number of times the prompt was shown; reads default to 0 when the key was
        /// never written.
        /// </summary>
        public const string WhatsAppPopCountKey = "WhatsAppPopCount";

        /// <summary>
        /// The session that sVipRecoverJQ was read from; Bind compares against it by reference.
        /// </summary>
        static SessionInfo sFor;
        /// <summary>
        /// Null means "not read yet for this session"; either the getter or SetVipRecoverJQ fills
        /// it.
        /// </summary>
        static long? sVipRecoverJQ;

        /// <summary>
        /// Clears the statics when a play session starts, so a value cached in an earlier run
        /// cannot survive when domain reload is skipped.
        /// </summary>
        [RuntimeInitializeOnLoadMethod(RuntimeInitializeLoadType.SubsystemRegistration)]
        static void ResetStatics()
        {
            sFor = null;
            sVipRecoverJQ = null;
        }

        static void Bind()
        {
            var s = CloneApp.Session;
            // A different Session object clears the cache even if its data is identical; a null
            // session also rebinds, and the cache is then refilled as 0.
            if (ReferenceEquals(sFor, s)) return;
            sFor = s;
            sVipRecoverJQ = null;
        }

        static JObject GameControlParams => CloneApp.Session?.GameLogin?["gameControlParams"] as JObject;

        // PlayerPrefs keys are per-user: "<key>_<uid>".
        static string UserKey(string key) => key + "_" + (CloneApp.Session != null ? CloneApp.Session.UserId : 0);

        // SetIsShowOfficialLoginAward writes through — deliberate, mirrors the Lua.

        public static int EnterLobbyCount => LobbyEnterFlow.EnterLobbyCount;

        public static bool IsDayFirstLogin =>
            (bool?)CloneApp.Session?.GameLogin?["dayFirstLogin"] == true;

        public static bool IsShowOfficialLoginAward
        {
            get
            {
                var t = GameControlParams?["showOfficialLoginAward"];
                // Only a JSON boolean true counts; a string "true" or a number reads as false.
                return t != null && t.Type == Newtonsoft.Json.Linq.JTokenType.Boolean && (bool)t;
            }
        }

        public static void SetIsShowOfficialLoginAward(bool isGet)
        {
            var p = GameControlParams;
            // Writes into the session's own login JSON, so the getter returns isGet afterwards;
            // without a params object nothing is stored and the getter stays false.
            if (p != null) p["showOfficialLoginAward"] = isGet;
        }

        // The raw `officialLoginAward` sub-object (a JSON Object), or null when absent.
        // Lua returns nil here when the field is missing/not an object.
        public static Newtonsoft.Json.Linq.JObject OfficialLoginAward =>
            GameControlParams?["officialLoginAward"] as Newtonsoft.Json.Linq.JObject;

        public static long VipRecoverJQ
        {
            get
            {
                Bind();
                if (sVipRecoverJQ == null)
                {
                    // Lua `or 0` fallback: a missing or non-numeric value reads as 0.
                    var t = CloneApp.Session?.GameLogin?["recoverJQ"];
                    // Integer and float tokens are converted to long; any other token type caches
                    // 0 until the session changes or the setter runs.
                    sVipRecoverJQ = t != null &&
                                    (t.Type == Newtonsoft.Json.Linq.JTokenType.Integer ||
                                     t.Type == Newtonsoft.Json.Linq.JTokenType.Float)
                        ? (long)t
                        : 0;
                }
                return sVipRecoverJQ.Value;
            }
        }

        public static void SetVipRecoverJQ(long n)
        {
            Bind();
            // Bind runs first so the override belongs to the current session and is not wiped by
            // the next read.
            sVipRecoverJQ = n;
        }

        static JObject WhatsAppConfig => GameControlParams?["whatsAppGroupConfig"] as JObject;

        /// <summary>
        /// Open merely when the config object exists, whatever it contains.
        /// </summary>
        public static bool WhatsAppIsOpen => WhatsAppConfig != null;

        public static string WhatsAppImgUrl  => (string)WhatsAppConfig?["iconUrl"];

        /// <summary>
        /// Any non-empty stored string counts as jumped; WhatsAppJump stores "1".
        /// </summary>
        public static bool WhatsAppJumped =>
            !string.IsNullOrEmpty(PlayerPrefs.GetString(UserKey(WhatsAppJumpStateKey), ""));

        public static int WhatsAppPopCount => PlayerPrefs.GetInt(UserKey(WhatsAppPopCountKey), 0);

        public static bool WhatsAppIsPop =>
            Clone.Core.App.GuidePop.GuidePopRules.WhatsAppIsPop(
                WhatsAppIsOpen, WhatsAppJumped, WhatsAppPopCount);

        /// <summary>
        /// Read-modify-write on the stored count: the first call stores 1, the next stores 2.
        /// </summary>
        public static void WhatsAppOnPop() =>
            PlayerPrefs.SetInt(UserKey(WhatsAppPopCountKey), WhatsAppPopCount + 1);

        // Session-only — not persisted, resets every fresh client launch (Lua behaviour).
        public static int WhatsAppJumpCount { get; private set; }

        public static void WhatsAppJump()
        {
            PlayerPrefs.SetString(UserKey(WhatsAppJumpStateKey), "1");
            WhatsAppJumpCount += 1;
        }

        public static void ResetSavedWhatsAppState()
        {
            // Deletes only the current user's keys; other users' saved state is kept.
            PlayerPrefs.DeleteKey(UserKey(WhatsAppJumpStateKey));
            PlayerPrefs.DeleteKey(UserKey(WhatsAppPopCountKey));
            WhatsAppJumpCount = 0;
        }
    }
}
