using System;
using System.Collections;
using System.Collections.Generic;
using Newtonsoft.Json.Linq;
using Clone.Core;
using Clone.Core.App.Shop;
using Clone.Runtime;

namespace Clone.Runtime.Windows
{
    /// <summary>Skin shop config. Static: both shop panels read the same sConfig.</summary>
    public static class ShopSkinData
    {
        public const bool IsWindowsOrMobile = true;
        public const bool OpenRankMatch = false;

        static readonly List<SkinConfigItem> sConfig = new List<SkinConfigItem>();
        static bool sRequesting;
        static SessionInfo sSession;   // config is per session
        public static event Action OnGetEvent;

        [UnityEngine.RuntimeInitializeOnLoadMethod(UnityEngine.RuntimeInitializeLoadType.SubsystemRegistration)]
        static void ResetStatics() { sConfig.Clear(); sRequesting = false; sSession = null; OnGetEvent = null; Requests = 0; }

        /// <summary>Config requests sent this run.</summary>
        public static int Requests { get; private set; }

        public static IReadOnlyList<SkinConfigItem> Config
        {
            get { var s = CloneApp.Session; if (s != sSession) { sSession = s; sConfig.Clear(); } return sConfig; }
        }

        public static void Get()
        {
            if (sRequesting) return;
            var cached = Config;   // a new session drops the cached config
            sRequesting = true;
            Requests++;
            var ans = CloneApp.Send("config/getShopSkinConfig.do", null, true);
            CloneRunner.Run(NextFrame(() => OnGet(ans)));   // the answer is handled on the next frame
        }

        static void OnGet(JObject info)
        {
            sRequesting = false;
            if (info == null || CloneApp.Ret(info) != 0) return;
            var data = info["data"] as JArray;
            if (data == null) return;
            var parsed = new List<SkinConfigItem>();
            foreach (var v in data) parsed.Add(Parse(v));
            sConfig.AddRange(ShopSkinRules.AcceptRows(parsed, true, false));
            // An empty config raises no event: the panel takes it as not loaded and would ask again.
            if (sConfig.Count > 0) OnGetEvent?.Invoke();
        }

        public static SkinConfigItem Parse(JToken v) => new SkinConfigItem
        {
            ActivityId = (long?)v["activityId"] ?? 0,
            Price = (long?)v["price"] ?? 0,
            PropId = (long?)v["propId"] ?? 0,
            SkinType = (long?)v["skinType"] ?? 0,
            ValidateTime = (long?)v["validateTime"],
            MinRankLevel = (long?)v["minRankLevel"],
        };

        static IEnumerator NextFrame(Action a) { yield return null; a.Invoke(); }
    }
}
