using System.Collections.Generic;
using Clone.Core.App.Activity;
using Clone.Core.App.Clock;
using Newtonsoft.Json.Linq;
using UnityEngine;

namespace Clone.Runtime.Lobby
{
    /// <summary>The runtime half of 078's state: login fills ACTIVITY_DATA, the red-dot line lives in
    /// PlayerPrefs, and one calendar instance watches both.
    ///
    /// Session state: a new session object makes a new calendar, which is refilled from that
    /// session's hall JSON.</summary>
    public static class ActivityData
    {
        private const string RedDotKey = "IntegratedActivityRedDotState";

        private static ActivityCalendar sCalendar;
        private static SessionInfo sFor;
        private static JToken sSource;

        /// <summary>Null means the server clock; otherwise the seconds the calendar reads as now.</summary>
        public static long? NowOverride;

        // A stale override from one play session must not carry into the next.
        [RuntimeInitializeOnLoadMethod(RuntimeInitializeLoadType.SubsystemRegistration)]
        private static void ResetStatics()
        {
            sCalendar = null;
            sFor = null;
            sSource = null;
            NowOverride = null;
        }

        public static long Now => NowOverride ?? ServerTime.FloorSeconds(CloneApp.Clock);

        public static ActivityCalendar Calendar
        {
            // Ensure always builds a calendar when none exists, so this getter never returns null.
            get { Ensure(); return sCalendar!; }
        }

        public static void Ensure()
        {
            var s = CloneApp.Session;
            // A changed session object throws the old calendar away, red dots included, rather
            // than reusing it.
            if (sCalendar == null || sFor != s)
            {
                sFor = s;
                // The source is cleared so the new calendar takes the current session's data even
                // if the token is the same.
                sSource = null;
                sCalendar = new ActivityCalendar(new PrefsStore(),
                    () => Windows.UserProfileData.CommonPrivilege);
            }
            // New data arrives with the session's hall JSON. SessionInfo keeps the right JToken
            // verbatim, so reference identity is the whole change test.
            var data = s?.Hall?["activityData"];
            // A null data token leaves the calendar as it is, without emptying it.
            if (data != null && !ReferenceEquals(data, sSource))
            {
                sSource = data;
                // Data that is not an array parses to an empty list rather than throwing.
                sCalendar!.OnGet(Parse(data as JArray), Now);
            }
        }

        /// <summary>Forgets the current source and the calendar's red dots, so the next data is
        /// taken in afresh.</summary>
        public static void ResetForVerify()
        {
            // Clearing the source makes the next Ensure feed the same token to the calendar again.
            sSource = null;
            sCalendar?.ForgetRedDots();
        }

        /// <summary>The server-time resync when due, then one calendar tick at the current
        /// server time.</summary>
        public static void Tick()
        {
            CloneApp.SyncServerTimeIfDue();
            // Before the first Calendar access there is nothing to tick; Tick never creates one.
            sCalendar?.Tick(Now);
        }

        /// <summary>ACTIVITY_DATA from the hall JSON.</summary>
        public static List<ActivityInfo> Parse(JArray data)
        {
            var list = new List<ActivityInfo>();
            if (data == null) return list;
            foreach (var a in data)
            {
                var cfg = a?["baseConfig"];
                // Entries without baseConfig are skipped; every other missing field takes the
                // default shown, with activityType defaulting to 1.
                if (cfg == null) continue;
                var cont = a["continuousData"];
                list.Add(new ActivityInfo
                {
                    ActivityId = (int?)cfg["activityId"] ?? 0,
                    IconUrl = (string)cfg["iconUrl"] ?? "",
                    LinkRoomType = (int?)cfg["linkRoomType"] ?? 0,
                    OrderValue = (int?)cfg["orderValue"] ?? 0,
                    ActivityNameAr = (string)cfg["activityNameAr"] ?? "",
                    ActivityType = (int?)a["activityType"] ?? 1,
                    BeginTimestamp = (long?)cont?["beginTimestamp"] ?? 0,
                    EndTimestamp = (long?)cont?["endTimestamp"] ?? 0,
                });
            }
            return list;
        }

        /// <summary>One account's red-dot line; a never-visited account reads as "".</summary>
        private sealed class PrefsStore : IActivityRedDotStore
        {
            // Several accounts on one install must not share a red-dot line, so the key is per
            // account.
            private static string Key
                => RedDotKey + "_" + (CloneApp.Session?.UserId ?? 0).ToString();

            /// <summary>
            /// A missing session falls back to user id 0, so all signed-out reads share one line.
            /// </summary>
            public string? Get() => PlayerPrefs.GetString(Key, "");
            public void Set(string value) => PlayerPrefs.SetString(Key, value);
        }
    }
}
