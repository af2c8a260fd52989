using System;
using System.Collections;
using System.Collections.Generic;
using Clone.Core.App.Activity;
using Clone.Core.App.GuidePop;
using Clone.Core.App.Windows;
using Clone.Runtime.Windows;
using Newtonsoft.Json.Linq;
using UnityEngine;

namespace Clone.Runtime.Lobby
{
    /// <summary>
    /// The lobby's window pop manager. The queue and its rules are Core's <c>PopUpManager</c>; this supplies the
    /// window opens and the predicates, and logs each step.
    /// </summary>
    public static class PopUpMgr
    {
        private static Core.App.Windows.PopUpManager sMgr;
        private static WindowSystem sWs;

        /// <summary>Calendar id of the Ramadan task gift.</summary>
        private const int RamadanTaskGift = 16;

        /// <summary>Calendar id of the Ramadan opening.</summary>
        private const int OpenRamadan = 17;

        /// <summary>Whether the last dragon-tiger rank pop check decided to show the window.</summary>
        public static bool IsDRRankPopSuc;

        /// <summary>Set by a caller that has proven the dragon-tiger rank data valid; default false.</summary>
        public static bool ForceDragonTigerDataValid;

        /// <summary>The pop log, capped at 400 lines.</summary>
        public static readonly List<string> Events = new List<string>();

        /// <summary>Clears the per-session state.</summary>
        [RuntimeInitializeOnLoadMethod(RuntimeInitializeLoadType.SubsystemRegistration)]
        private static void ResetStatics()
        {
            sMgr = null;
            sWs = null;
            Events.Clear();
            ForceDragonTigerDataValid = false;
        }

        public static void Log(string line)
        {
            // Lines past 400 are still written to the Unity log but no longer kept in Events.
            if (Events.Count < 400) Events.Add(line); // a send loop won't grow the runtime's memory without bound
            Debug.Log("[Clone popup] " + line);
        }

        /// <summary>The pop manager of the current window system, created on first use.</summary>
        public static Core.App.Windows.PopUpManager Get()
        {
            WindowSystem ws = WindowSystem.Current;
            if (ws == null) return null;
            // The manager is rebuilt whenever the current window system changes, so a new scene
            // never keeps a queue whose open and hide callbacks point at a destroyed system.
            if (sMgr == null || sWs == null || sWs != ws)
            {
                sWs = ws;
                // The hide callback captures this window system, not the current one, so it stays
                // bound to the system that queued the window.
                sMgr = new Core.App.Windows.PopUpManager(name => DefaultShow(name), null, name => ws.UI.HideWindow(name, true));
                ws.Windows.PopUps = sMgr; // the graph node reads the count through the WindowSystem
                // The ticker is added only once per window system object; without it the queue
                // would never advance.
                if (ws.GetComponent<PopUpMgrTicker>() == null) ws.gameObject.AddComponent<PopUpMgrTicker>();
            }
            return sMgr;
        }

        /// <summary>
        /// Ticking is a no-op until Get has built a manager, so the ticker never creates one
        /// itself.
        /// </summary>
        public static void Tick(float deltaSeconds) { if (sMgr != null && sWs != null) sMgr.Tick(deltaSeconds); }

        /// <summary>The pop manager's count, 0 when there is no manager yet.</summary>
        public static int GetPopCount() => sMgr == null ? 0 : sMgr.PopCount;

        public static void PushOn(string window) => Get()?.PushOn(window);

        /// <summary>
        /// Queues a window with an optional predicate. <paramref name="show"/>, when given, runs in the window's place
        /// and returns whether it opened it.
        /// </summary>
        public static void AddWin(string window, Func<bool> pre = null, Func<string, bool?> show = null) =>
            AddWinWait(window, PopUpManager.Sync(pre), show);

        /// <summary>Queues a window with a waiting predicate.</summary>
        public static void AddWinWait(string window, PopPreRoutine pre, Func<string, bool?> show = null)
        {
            Core.App.Windows.PopUpManager m = Get();
            if (m == null)
            {
                Log("add " + window + ": no window system");
                return;
            }
            Log("add " + window);
            m.AddWin(window, Logged(window, pre), LoggedShow(show));
        }

        /// <summary>
        /// Queues a window first in line, optionally closing <paramref name="curWin"/> when <paramref name="closeCur"/> is set.
        /// </summary>
        public static void AddWinToNext(string window, Func<bool> pre = null, Func<string, bool?> show = null, string curWin = null, bool closeCur = false)
        {
            Core.App.Windows.PopUpManager m = Get();
            if (m == null)
            {
                Log("addNext " + window + ": no window system");
                return;
            }
            Log("addNext " + window);
            m.AddWinToNext(window, Logged(window, PopUpManager.Sync(pre)), LoggedShow(show), curWin, closeCur);
        }

        /// <summary>Wraps the predicate so its verdict is logged.</summary>
        private static PopPreRoutine Logged(string window, PopPreRoutine inner)
        {
            // A missing predicate means the window always shows, and the verdict is still logged.
            PopPreRoutine fallback = PopUpManager.AlwaysShow;
            return result => LoggedRoutine(window, inner ?? fallback, result);
        }

        private static IEnumerator<PopWait> LoggedRoutine(string window, PopPreRoutine inner, PopPreResult result)
        {
            // The inner routine's waits are passed through one by one, so the log line is written
            // only after the verdict is final.
            IEnumerator<PopWait> it = inner(result);
            while (it.MoveNext()) yield return it.Current;
            Log((result.Value ? "show " : "not show ") + window);
        }

        private static readonly Func<string, bool?> DefaultShowFn = DefaultShow;

        private static Func<string, bool?> LoggedShow(Func<string, bool?> show)
        {
            Func<string, bool?> f = show ?? DefaultShowFn;
            return name =>
            {
                bool? result = f(name);
                // Both null, a background open, and true count as opened; only false is logged as
                // not opened.
                if (result != false) Log("opened " + name);
                return result;
            };
        }

        /// <summary>The default open. Returns null: a background open, the queue continues.</summary>
        public static bool? DefaultShow(string window)
        {
            WindowSystem ws = WindowSystem.Current;
            // A window that is not registered is skipped with false instead of being opened, so
            // the queue moves on.
            if (ws == null || !WindowRegistry.Has(window)) return Skip(window, "not in the clone");
            ws.Show(window);
            return null;
        }

        private static bool? Skip(string window, string reason)
        {
            Log("skip " + window + " (" + reason + ")");
            return false;
        }

        /// <summary>Fills the lobby's pop queue: the shared entries, then the enter-lobby or back-from-game ones.</summary>
        public static void StartPop()
        {
            Core.App.Windows.PopUpManager m = Get();
            if (m == null)
            {
                Log("start: no window system");
                return;
            }
            // The count is reset before any entry is added, because the notice predicate and open
            // read it through GetPopCount.
            m.ResetPopCount();

            bool fromGame = SpinTextData.IsBackFromGame;
            Log("start (" + (fromGame ? "back from game" : "enter lobby") + ", enter count " + GuidePopData.EnterLobbyCount + ")");
            // These two entries come first in both the enter-lobby and the back-from-game queues.
            AddWin("UISimpleChooseWindow", PreShowTexasWin, ShowTexasChooseWindow);
            AddWin("UITexasCustomerServiceWindow", PreTexasCustomerService);

            if (fromGame) ReturnLobbyPop();
            else EnterLobbyPop();
        }

        private static bool? ShowTexasChooseWindow(string window) => Skip(window, "Texas lobby, not in the clone");

        /// <summary>The clone does not build the Ramadan window: the open is skipped with the reason named.</summary>
        private static bool? ShowRamadan(string window) => Skip(window, "enters the Ramadan game, not in the clone");

        private static bool? ShowMail(string window)
        {
            if (!WindowRegistry.Has("MailWindow")) return Skip(window, "not in the clone");
            MailWindowData.ShowWindow();
            return null;
        }

        /// <summary>Opens the bottom activity window on the activity the callback names.</summary>
        private static bool? ShowBottomActivity(string window, Func<int> activityId)
        {
            WindowSystem ws = WindowSystem.Current;
            if (ws == null || !WindowRegistry.Has(window)) return Skip(window, "not in the clone");
            WindowHost host = ws.Show(window);
            UIBottomActivityWindow w = host != null ? host.GetComponent<UIBottomActivityWindow>() : null;
            if (w != null) w.InitWindow(activityId(), false);
            return null;
        }

        /// <summary>The queue when coming back from a game.</summary>
        private static void ReturnLobbyPop()
        {
            AddWin("UIAMatchesWindow", PreUIAMatchesWindow);
            AddWin("UISupremeGiftWindow", PreSupremeGift);
            AddWin("UIPlayVipWindow", PrePlayVip);
            AddWin("MailWindow", PreMailWindow, ShowMail);
            AddWin("UIRamadanMainWindow", PreRamadanWindow, ShowRamadan);
            // The activity id is read again at open time, not taken from the predicate's check, so
            // it reflects the red dots when the window opens.
            AddWin("UIBottomActivityWindow", PreActivityWindow, w => ShowBottomActivity(w, () => GetFirstRedDotInOrder()));
            AddWin("FiveStarWindow", PreFiveStar);
            AddWin("UIRankWindow", PreRankWindow);
        }

        /// <summary>The queue when entering the lobby.</summary>
        private static void EnterLobbyPop()
        {
            AddWin("UIGuideAwardWindow", PreOfficialGift);
            AddWin("VipRecoverWindow", PreVipRecover);
            AddWin("UISupremeGiftWindow", PreSupremeGift);
            AddWin("UIPlayVipWindow", PrePlayVip);
            AddWin("MailWindow", PreMailWindow, ShowMail);
            AddWin("UIRamadanMainWindow", PreRamadanWindow, ShowRamadan);
            // The same window is queued twice with different predicates, once for Ramadan and once
            // for Lesser Bairam; each entry is judged on its own.
            AddWin("UIRamadanMainWindow", PreLesserBairamWindow, ShowRamadan);
            AddWinWait("UIBottomActivityWindow", PreNoticeWindowRoutine,
                w => ShowBottomActivity(w, () => NoticeWindowData.GetPopActivityId(true, GetPopCount())));
            AddWin("UIGuideWhatsAppWindow", PreGuideWhatsApp);
            AddWinWait("LuckyWinnerWindow", PreDragonTigerRankWindowRoutine);
        }

        // ---------------------------------------------------------- predicates (queue entries only)

        private static bool PreUIAMatchesWindow() => Never("UIAMatchesWindow", "no last-room record of an A-match room");
        private static bool PreShowTexasWin() => Never("UISimpleChooseWindow", "no Texas room to return from");

        /// <summary>UITexasCustomerServiceWindow: the activity 1002 is active now and the account's flag was not yet set.</summary>
        private static bool PreTexasCustomerService()
        {
            // The flag is per account; with no session the key uses user id 0.
            string key = "PreTexasCustomerService-_" + (CloneApp.Session != null ? CloneApp.Session.UserId : 0);
            bool flagged = true;
            // The flag is written on the first check whatever the activity state, so the window
            // can pass only on the very first check for this account, and only if activity 1002 is
            // active then.
            if (string.IsNullOrEmpty(PlayerPrefs.GetString(key, "")))
            {
                flagged = false;
                PlayerPrefs.SetString(key, "1"); // the first check passes and sets the flag
            }
            return ActivityData.Calendar.GetActivity(1002) is { } a && a.IsNowActive && !flagged;
        }

        /// <summary>UIGuideAwardWindow: GuidePopData.IsShowOfficialLoginAward.</summary>
        public static bool PreOfficialGift() => GuidePopData.IsShowOfficialLoginAward;

        /// <summary>VipRecoverWindow: GuidePopData.VipRecoverJQ and whether the player comes back from a game.</summary>
        public static bool PreVipRecover() => GuidePopRules.PreVipRecover(GuidePopData.VipRecoverJQ, SpinTextData.IsBackFromGame);

        /// <summary>UISupremeGiftWindow: the session's open flag and the hall's detailPopInfo block.</summary>
        public static bool PreSupremeGift()
        {
            bool supremeGiftIsOpen = CloneApp.Session != null && CloneApp.Session.OpenSupremeGift;
            JToken detailPopInfo = CloneApp.Session?.Hall?["controlData"]?["detailPopInfo"];
            bool supremeGiftProgressNotOver = detailPopInfo?["supremeGiftProgressNotOver"]?.Value<bool>() ?? false;
            bool supremeGiftHasAward = detailPopInfo?["supremeGiftHasAward"]?.Value<bool>() ?? false;
            return GuidePopRules.PreSupremeGift(supremeGiftIsOpen, IsFirstLoginEnterLobby(),
                supremeGiftProgressNotOver, supremeGiftHasAward);
        }

        /// <summary>UIPlayVipWindow: the membership level (0 = no pop), the daily-reward flag and the next award level.</summary>
        public static bool PrePlayVip()
        {
            int playVipLevel = PlayVipData.PlayVipLevelOfAccount;
            // A level of 0 or below returns before the shared rule is asked.
            if (playVipLevel <= 0) return false;
            return GuidePopRules.PrePlayVip(playVipLevel, PlayVipData.TodayDailyReward, PlayVipData.GetNextAwardLevel());
        }

        /// <summary>MailWindow: the mail red dots.</summary>
        public static bool PreMailWindow()
        {
            int pushMail = LobbyRedDots.GetCount("EMailNodeType", "Mail");
            int systemMail = LobbyRedDots.GetCount("EMailNodeType", "SystemMail");
            return GuidePopRules.PreMailWindow(pushMail, systemMail);
        }

        /// <summary>UIRamadanMainWindow: PreRamadan with the Ramadan opening and task gift activities.</summary>
        public static bool PreRamadanWindow()
        {
            ActivityCalendar cal = ActivityData.Calendar;
            return GuidePopRules.PreRamadan(false, SpinTextData.IsBackFromGame,
                !IsFirstEnterLobby(),
                cal.IsActivityNowActive(OpenRamadan), IsFirstLoginEnterLobby(),
                cal.IsActivityNowActive(RamadanTaskGift));
        }

        /// <summary>UIRamadanMainWindow: PreLesserBairam with the Ramadan opening activity.</summary>
        public static bool PreLesserBairamWindow() =>
            GuidePopRules.PreLesserBairam(IsFirstLoginEnterLobby(), ActivityData.Calendar.IsActivityNowActive(OpenRamadan));

        /// <summary>UIGuideWhatsAppWindow: marks the pop when it will show.</summary>
        public static bool PreGuideWhatsApp()
        {
            bool b = GuidePopRules.PreGuideWhatsApp(IsFirstEnterLobby(), GuidePopData.WhatsAppIsPop);
            // The pop is marked during the predicate, before the window opens, so a later check in
            // the same session sees it as done.
            if (b) GuidePopData.WhatsAppOnPop();
            return b;
        }

        /// <summary>UIRankWindow: never pops.</summary>
        private static bool PreRankWindow() => false;

        private static bool PreFiveStar() => Never("FiveStarWindow", "CheckIsShow is false on this platform");

        private static bool PreActivityWindow() => GetFirstRedDotInOrder() != 0;

        /// <summary>The first activity in order whose red dot is set, 0 when none or the calendar has no data.</summary>
        public static int GetFirstRedDotInOrder()
        {
            ActivityCalendar cal = ActivityData.Calendar;
            // Returns 0 before reading the order list when the calendar has no data, so 0 always
            // means no activity to pop.
            if (!cal.CheckData()) return 0;
            foreach (int id in cal.OrderList)
                if (cal.GetActivityRedDotStateById(id)) return id;
            return 0;
        }

        /// <summary>
        /// The bottom activity window's predicate: any activity configured, then a wait for the notice data, then
        /// whether a notice names an activity to pop.
        /// </summary>
        private static IEnumerator<PopWait> PreNoticeWindowRoutine(PopPreResult result)
        {
            // With no activity configured the routine ends at once and never waits for the notice
            // data.
            if (!ActivityData.Calendar.HasActivity()) { result.Value = false; yield break; }
            yield return PopWait.ForCondition(NoticeWindowData.IsNoticeDataReady);
            // This passes false where the open passes true, so the check and the open read the
            // same pop id in different modes.
            result.Value = NoticeWindowData.GetPopActivityId(false, GetPopCount()) != 0;
        }

        /// <summary>
        /// The dragon-tiger rank window's predicate: once per account flag, a wait for the rank info, then the door test.
        /// Sets the flag when it will pop.
        /// </summary>
        private static IEnumerator<PopWait> PreDragonTigerRankWindowRoutine(PopPreResult result)
        {
            // The flag is cleared on every check, so it reflects only the latest run, including an
            // early exit.
            IsDRRankPopSuc = false;
            string flagKey = "DragonTiger" + (CloneApp.Session != null ? CloneApp.Session.UserId : 0) + "Bool";
            // The stored string must be exactly "True"; any other value lets the check continue.
            if (PlayerPrefs.GetString(flagKey, "") == "True") { result.Value = false; yield break; }
            // The pull is started only when the info is not yet back, then the routine waits for
            // it, so it never requests twice while data is present.
            if (!DragonTigerRankData.isInfoBack) DragonTigerRankData.PullRankInfo();
            yield return PopWait.ForCondition(() => DragonTigerRankData.isInfoBack);
            bool doorOpen = GuidePopRules.DragonTigerRankPops(ForceDragonTigerDataValid, 0L, 0L, false);
            if (doorOpen)
            {
                IsDRRankPopSuc = true;
                // The once-per-account flag is written only when the window will pop.
                PlayerPrefs.SetString(flagKey, "True");
            }
            result.Value = doorOpen;
        }

        private static bool Never(string window, string reason) { Log("pre " + window + " false: " + reason); return false; }

        /// <summary>Whether this is the session's first lobby enter.</summary>
        public static bool IsFirstEnterLobby() => GuidePopRules.IsFirstEnterLobby(GuidePopData.EnterLobbyCount);

        /// <summary>Whether this is the day's first login.</summary>
        public static bool IsDayFirstLogin() => GuidePopData.IsDayFirstLogin;

        /// <summary>Whether this is the first lobby enter of the day's first login.</summary>
        public static bool IsFirstLoginEnterLobby() => GuidePopRules.IsFirstLoginEnterLobby(GuidePopData.EnterLobbyCount, GuidePopData.IsDayFirstLogin);
    }

    /// <summary>Ticks the pop manager each frame.</summary>
    public class PopUpMgrTicker : MonoBehaviour
    {
        private void LateUpdate() { PopUpMgr.Tick(Time.deltaTime); }
    }
}
