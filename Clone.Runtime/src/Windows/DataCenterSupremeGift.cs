using System;
using System.Collections;
using Clone.Core.App.SupremeGift;
using Newtonsoft.Json.Linq;
using UnityEngine;

namespace Clone.Runtime.Windows
{
    /// <summary>
    /// Supreme gift cycle. <see cref="Data"/> is Core's <see cref="SupremeGiftData"/>;
    /// this class supplies the <c>refreshData.do</c> pull ({data:{czProgress,resetTime,
    /// dailyRatios,todayAwardGained,estFreeAwards,gainStep,levelConfig[{payProgress,
    /// dailyBaseRebate,levelRebate}]}} → <see cref="SupremeGiftData.Set"/>) and the
    /// refresh/countdown orchestration.
    /// </summary>
    public static class DataCenterSupremeGift
    {
        /// <summary>One pull of refreshData.do: {data:{…}} → <see cref="SupremeGiftData.Set"/>;
        /// then re-arms the reset countdown.</summary>
        public static void PullRefreshData()
        {
            JObject res = CloneApp.Send("supremeGift/refreshData.do");
            // A null response is also passed to HttpResult.Ok, which reports the failure. The
            // cycle data and countdown are left as they were.
            if (res == null || CloneApp.Ret(res) != 0)
            {
                HttpResult.Ok(res);
                return;
            }
            // Parse returns all-default input for a missing data object, so the cycle is still
            // overwritten.
            Data.Set(Parse(res["data"] as JObject));
            // The countdown is re-armed after Set so that it reads the reset time just stored.
            ResetTimeCountDown();
            RefreshDataEvent?.Invoke();
        }

        private static SupremeGiftRefreshInput Parse(JObject d)
        {
            SupremeGiftRefreshInput input = new SupremeGiftRefreshInput();
            if (d == null)
            {
                return input;
            }
            // Missing or null fields become 0 or false through the nullable casts instead of
            // throwing.
            input.CzProgress = ((long?)d["czProgress"]).GetValueOrDefault();
            input.ResetTime = ((long?)d["resetTime"]).GetValueOrDefault();
            input.TodayAwardGained = ((bool?)d["todayAwardGained"]).GetValueOrDefault();
            input.GainStep = ((long?)d["gainStep"]).GetValueOrDefault();
            if (d["dailyRatios"] is JArray ratios)
            {
                // The array keeps its full length. A null element throws on the direct long cast,
                // unlike the scalar fields.
                input.DailyRatios = new long[ratios.Count];
                for (int i = 0; i < ratios.Count; i++)
                {
                    input.DailyRatios[i] = (long)ratios[i];
                }
            }
            if (d["estFreeAwards"] is JArray awards)
            {
                input.EstFreeAwards = new long[awards.Count];
                for (int i = 0; i < awards.Count; i++)
                {
                    input.EstFreeAwards[i] = (long)awards[i];
                }
            }
            if (d["levelConfig"] is JArray levels)
            {
                foreach (JToken lv in levels)
                {
                    input.LevelConfig.Add(new SupremeGiftLevelInput
                    {
                        PayProgress = ((long?)lv["payProgress"]).GetValueOrDefault(),
                        DailyBaseRebate = ((long?)lv["dailyBaseRebate"]).GetValueOrDefault(),
                        LevelRebate = ((long?)lv["levelRebate"]).GetValueOrDefault()
                    });
                }
            }
            return input;
        }

        // ── reset countdown (runner coroutine) ──
        private static UnityEngine.Coroutine sCo;

        public static readonly SupremeGiftData Data = new SupremeGiftData();

        public static event Action RefreshDataEvent;

        public static double ServerNow() => CloneApp.Clock.Now;

        /// <summary>(Re)arms the countdown to the reset time; on fire, pulls the refresh again.</summary>
        private static void ResetTimeCountDown()
        {
            if (sCo != null)
            {
                // Only one countdown may run. Without the stop, each refresh would add one more
                // pending pull.
                CloneRunner.Stop(sCo);
            }
            // A reset time that has already passed leaves no countdown armed until the next
            // refresh stores a later one.
            double wait = Data.GetResetTime() - ServerNow();
            if (wait <= 0)
            {
                sCo = null;
                return;
            }
            sCo = CloneRunner.Run(Wait(wait));
        }

        private static IEnumerator Wait(double seconds)
        {
            // Uses realtime, so it is unaffected by Time.timeScale. The cast to float loses
            // sub-second precision on long waits.
            yield return new WaitForSecondsRealtime((float)seconds);
            // Cleared before the pull, so ResetTimeCountDown does not stop the coroutine that is
            // running this code.
            sCo = null;
            PullRefreshData();
        }
    }
}
