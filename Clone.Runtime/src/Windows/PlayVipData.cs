/*
 * Keeps process-wide play VIP state in two cached groups: the level table parsed from the
 * session's hall config, and per-account figures read from the session's user data. Each getter
 * first calls EnsureConfig or EnsureAccount. These reparse only when the config object or session
 * object reference changes, so starting a new session resets the account values. PullMainData
 * refreshes the account figures from the server. Socket pushes go through ApplyExpPush, which
 * updates exp and raises ExpPushed with the level before and after. CalLevel derives levels from
 * the thresholds, and reward, ring fill and relief amounts come from the matching level row.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using Clone.Core;
using Clone.Core.App.Engagement;
using Clone.Core.Net.Olympus;
using Newtonsoft.Json.Linq;
using UnityEngine;

namespace Clone.Runtime.Windows
{
    /// <summary>
    /// PlayVIP：打码 VIP 的运行态数据，源 <c>model/data/PlayVipData.lua</c>。
    ///
    /// 取数：
    /// <list type="bullet">
    ///   <item><c>playVip/getMainData.do</c> → 窗体头部信息</item>
    /// </list>
    /// 共用：打码值推送 GAME_PLAYVIP_EXP_UPDATE（已接入 GameSocketPushes）。
    ///
    /// 等级表配置取会话的 <c>HallConfigs["playVip"]</c>；未拉到配置前等级表为空。
    /// </summary>
    public static class PlayVipData
    {
        /// <summary>
        /// Config object that sLevels and sMiddleLevel were parsed from; it is compared by
        /// reference, not by content.
        /// </summary>
        static JObject sConfigSource;
        static List<PlayVipLevel> sLevels = new List<PlayVipLevel>();
        static int sMiddleLevel;

        /// <summary> 等级数据（stage-js <c>##level</c>）。配置未到位时为空表。 </summary>
        public static List<PlayVipLevel> Levels
        {
            get { EnsureConfig(); return sLevels; }
        }

        /// <summary> 中等级下标，决定里程碑背景走高/低图（stage-js <c>PlayVipData.MIDDLE_LEVEL</c>）。 </summary>
        public static int MiddleLevel
        {
            get { EnsureConfig(); return sMiddleLevel; }
        }

        // 配置跟着会话 JSON 自动刷新，引用没变就沿用已解析结果。
        // level 表跳过第 0 项：数据表是 1 基。
        static void EnsureConfig()
        {
            var cfg = CloneApp.Session?.HallConfigs?["playVip"] as JObject;
            // Only a different object, or null after an object, triggers a reparse; a JObject
            // edited in place keeps the earlier parse.
            if (ReferenceEquals(cfg, sConfigSource)) return;
            sConfigSource = cfg;
            sLevels = ParseConfig(cfg, out sMiddleLevel);
        }

        /// <summary>
        /// Builds one PlayVipLevel per entry of cfg["level"] except index 0. A 6-item array
        /// therefore yields 5 rows, and list index i-1 holds data index i. desc and descType are
        /// looked up with the data index as a string key such as "1"; a missing key gives an empty
        /// array.
        /// </summary>
        static List<PlayVipLevel> ParseConfig(JObject cfg, out int middle)
        {
            var list = new List<PlayVipLevel>();
            middle = 0;
            var levels = cfg?["level"] as JArray;
            if (levels == null || levels.Count == 0) return list;
            for (var i = 1; i <= levels.Count - 1; i++)
            {
                var it = levels[i];
                var key = i.ToString(CultureInfo.InvariantCulture);
                var descs = new List<string>();
                var descTypes = new List<int>();
                var d = cfg["desc"]?[key] as JArray;
                if (d != null) foreach (var x in d) descs.Add((string)x);
                var t = cfg["descType"]?[key] as JArray;
                if (t != null) foreach (var x in t) descTypes.Add((int)x);
                // rewardFactor is stored in ten-thousandths, so a config value of 12000 becomes
                // 1.2. A missing number or flag becomes 0 or false, level defaults to the data
                // index, and reliefMoney stays null when absent.
                list.Add(new PlayVipLevel
                {
                    level = (int?)it["level"] ?? i,
                    desc = descs.ToArray(),
                    descType = descTypes.ToArray(),
                    play = (long?)it["play"] ?? 0L,
                    rewardFactor = ((double?)it["rewardFactor"] ?? 0d) / 10000d,
                    headFrameId = (int?)it["headFrameId"] ?? 0,
                    chatFrameId = (int?)it["chatFrameId"] ?? 0,
                    sitDownEffect = (bool?)it["sitDownEffect"] ?? false,
                    loginBroadcast = (bool?)it["loginBroadcast"] ?? false,
                    customService = (bool?)it["customService"] ?? false,
                    reliefMoney = (long?)it["reliefMoney"],
                });
            }
            // With 6 level entries (5 usable rows), middle is (6-1)/2 = 2 by integer division. A
            // missing or empty array returns earlier and leaves middle at 0.
            middle = (levels.Count - 1) / 2;
            return list;
        }

        // 跨会话清零：换会话即重读账号数据
        static SessionInfo sSession;
        static long sExp;
        static long sYesterdayPlay;
        static long sTodayPlay;
        static string sCalcPeriod = "";
        static int sNextAwardLevel = -1; // -1 = 未记录

        /// <summary>
        /// Reloads only when CloneApp.Session is a different object than last time. Today's play
        /// and the period text are reset rather than read, so they stay 0 and empty until
        /// PullMainData succeeds. A null session gives zeros and a next award level of -1.
        /// </summary>
        static void EnsureAccount()
        {
            var session = CloneApp.Session;
            if (ReferenceEquals(session, sSession)) return;
            sSession = session;
            var playVip = session?.Hall?["userData"]?["playVip"];
            sExp = (long?)playVip?["exp"] ?? 0L;
            sYesterdayPlay = (long?)playVip?["yesterdayPlay"] ?? 0L;
            sTodayPlay = 0L;
            sCalcPeriod = "";
            sNextAwardLevel = (int?)playVip?["nextAwardLevel"] ?? -1;
        }

        /// <summary> 当前打码值（stage-js <c>PlayVipData.Exp</c>）。 </summary>
        public static long Exp
        {
            get { EnsureAccount(); return sExp; }
        }

        /// <summary> 昨日打码（今日领取额度基数）。 </summary>
        public static long YesterdayPlay
        {
            get { EnsureAccount(); return sYesterdayPlay; }
        }

        /// <summary> 今日打码。 </summary>
        public static long TodayPlay
        {
            get { EnsureAccount(); return sTodayPlay; }
        }

        /// <summary> 统计周期文案。 </summary>
        public static string CalcPeriod
        {
            get { EnsureAccount(); return sCalcPeriod; }
        }

        /// <summary> 拉 <c>playVip/getMainData.do</c> 刷运行态。失败保留旧值并返回 false。 </summary>
        public static bool PullMainData()
        {
            EnsureAccount();
            var ret = CloneApp.Send("playVip/getMainData.do", auth: true);
            if (!HttpResult.Ok(ret)) return false;
            // After a successful call, a missing calcPeriod, yesterdayPlay or todayPlay resets
            // that field to empty or 0, unlike vipExp below.
            var data = ret["data"];
            sCalcPeriod = (string)data?["calcPeriod"] ?? "";
            sYesterdayPlay = (long?)data?["yesterdayPlay"] ?? 0L;
            sTodayPlay = (long?)data?["todayPlay"] ?? 0L;
            // 服务端没给 vipExp 时保留本地值
            sExp = (long?)data?["vipExp"] ?? sExp;
            return true;
        }

        /// <summary> 商城刷新领取额度（stage-js <c>PlayVipData.SetTodayDailyReward</c>）。 </summary>
        public static void SetTodayDailyReward(long num)
        {
            EnsureAccount();
            // Overwrites the base that TodayDailyReward multiplies, so the shown reward follows at
            // once.
            sYesterdayPlay = num;
        }

        /// <summary> 由打码值反算所处等级（stage-js <c>PlayVipData.CalLevel</c>）。 </summary>
        public static int CalLevel(long exp)
        {
            // Walks the thresholds in order and stops at the first one exp does not reach; the
            // level is the count of thresholds met. With plays 100, 500 and 2000, exp 99 gives 0,
            // exp 500 gives 2 and exp 5000 gives 3. An empty table always gives 0.
            var level = 0;
            var list = Levels;
            for (var i = 0; i < list.Count; i++)
            {
                if (exp < list[i].play) break;
                level = i + 1;
            }
            return level;
        }

        /// <summary> 账号当前会员等级（stage-js <c>PlayVipData.PlayVipLevelOfAccount</c>）。 </summary>
        public static int PlayVipLevelOfAccount => CalLevel(Exp);

        /// <summary> 今日可领打码值（stage-js <c>PlayVipData.TodayDailyReward</c>）。 </summary>
        public static long TodayDailyReward
        {
            get
            {
                var lv = PlayVipLevelOfAccount;
                var list = Levels;
                var reward = YesterdayPlay;
                // Level L uses row L-1's factor and floors the product: yesterday 1000 at factor
                // 1.25 gives 1250. At level 0 the unscaled yesterday value is returned.
                if (lv > 0) reward = (long)Math.Floor(YesterdayPlay * list[lv - 1].rewardFactor);
                return reward;
            }
        }

        /// <summary> 下一个应领档（stage-js <c>GetNextAwardLevel</c>：&lt;0 时用当前档+1）。 </summary>
        public static int GetNextAwardLevel()
        {
            EnsureAccount();
            // A stored value of 0 or more wins; the -1 default means one past the current level.
            return sNextAwardLevel >= 0 ? sNextAwardLevel : PlayVipLevelOfAccount + 1;
        }

        /// <summary> 记录下一个待领档（stage-js <c>SetNextAwardLevel</c>）。 </summary>
        public static void SetNextAwardLevel(int level)
        {
            EnsureAccount();
            sNextAwardLevel = level;
        }

        /// <summary> 打码值推送事件（lastLevel 推送前等级 / curLevel 现等级 / exp）。 </summary>
        public static event Action<int, int, long> ExpPushed;

        [RuntimeInitializeOnLoadMethod(RuntimeInitializeLoadType.AfterSceneLoad)]
        static void SubscribePushes()
        {
            // The static flag keeps the push handler attached at most once.
            if (sPushSubscribed) return;
            sPushSubscribed = true;
            // The pushed previous value is ignored; ApplyExpPush takes the old level from its own
            // cached exp.
            GameSocketPushes.Shared.PlayVipExpPushed += (previous, exp) => ApplyExpPush(exp);
        }
        static bool sPushSubscribed;

        /// <summary> 收 <c>GAME_PLAYVIP_EXP_UPDATE</c>（stage-js <c>PlayVipData.AddSProxyCallBack</c>）。 </summary>
        public static void ApplyExpPush(long exp)
        {
            EnsureAccount();
            // The old level must be computed before sExp is overwritten, so listeners can compare
            // it with the new level.
            var lastLevel = CalLevel(sExp);
            sExp = exp;
            ExpPushed?.Invoke(lastLevel, CalLevel(exp), exp);
        }

        /// <summary> 领完打码值刷赠送额度（stage-js <c>PlayVipData:UpdateLevel</c>）。 </summary>
        public static void UpdateLevel()
        {
            var lv = PlayVipLevelOfAccount;
            var list = Levels;
            // Does nothing at level 0, above the table's size, or when that row has no
            // reliefMoney.
            if (lv < 1 || lv > list.Count || list[lv - 1].reliefMoney == null) return;
            ReliefWindowData.Get().ChangeReliefJQ(list[lv - 1].reliefMoney.Value);
        }

        /// <summary> 各等级打码门槛。 </summary>
        public static long[] Plays
        {
            get
            {
                // Returns a new array on each read; index i holds the threshold of level i+1.
                var list = Levels;
                var plays = new long[list.Count];
                for (var i = 0; i < plays.Length; i++) plays[i] = list[i].play;
                return plays;
            }
        }

        /// <summary> 头像环填充比例。 </summary>
        public static double RingFill => PlayVipExpRules.FillAmount(PlayVipLevelOfAccount, Exp, Plays);
    }
}
