/*
 * Drives the supreme gift shop window. When shown, it hooks the data center's refresh event, the
 * pager's index change and each turntable's rolling callback, then asks the data center for fresh
 * data. Each refresh rebuilds the pager from the level configs, starting on the first uncollected
 * level, and redraws the reset time, the recharge slider, the level icons and the turntable. A
 * level's gear minus one indexes the levelTurnTables array, and the code leaves at most one of
 * those tables active. While a table rolls, objBlock is shown over the window, and OnHide removes
 * the hooks only if OnShow added them.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using Clone.Core.App.Numbers;
using Clone.Core.App.SupremeGift;
using Clone.Runtime.Lobby;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Clone.Runtime.Windows
{
    /// <summary>
    /// "至尊专享" shop window, ported from Views/Lobby/UISupremeGiftWindow.lua.
    /// Shows the level pager, the monthly reset time, the recharge progress,
    /// the level icons and the turntable of the current gear.
    /// </summary>
    [PortOf("UISupremeGiftWindow.lua")]
    [RequireComponent(typeof(LuaHost))]
    public class UISupremeGiftWindow : MonoBehaviour, IWindowEvents, IClickHandler
    {
        /// <summary>
        /// Registered name of the window; Show checks it against WindowRegistry before asking the
        /// window system to open it.
        /// </summary>
        public const string WindowName = "UISupremeGiftWindow";

        // lowest slider value shown once any recharge has been made
        private const double MinSliderNum = 0.8;

        LuaHost mHost;
        /// <summary>
        /// The host is looked up on first use and cached; LuaHost.Of runs again only while the
        /// cached value is null.
        /// </summary>
        LuaHost Host
        {
            get
            {
                if (mHost != null)
                {
                    return mHost;
                }
                return mHost = LuaHost.Of(this);
            }
        }

        /// <summary>
        /// Set in OnShow; it stays null when the host has no "pager" port, and then paging and
        /// level changes are skipped.
        /// </summary>
        LuaPager mPager;
        /// <summary>
        /// True from OnShow until OnHide, so OnHide removes the handlers only after they were
        /// added, and only once.
        /// </summary>
        bool mHooked;

        /// <summary>
        /// Builds a new array on each access, one slot per levelTurnTables entry in list order; a
        /// slot is null where the object is missing or has no turntable component. Slot i holds the
        /// table for gear i + 1.
        /// </summary>
        UISupremeGifLevelTurnTable[] Tables
        {
            get
            {
                List<GameObject> list = Host.GoArray("levelTurnTables");
                UISupremeGifLevelTurnTable[] result = new UISupremeGifLevelTurnTable[list.Count];
                for (int i = 0; i < result.Length; i++)
                {
                    result[i] = list[i] != null ? list[i].GetComponent<UISupremeGifLevelTurnTable>() : null;
                }
                return result;
            }
        }

        /// <summary>
        /// Returns false and shows nothing when there is no current window system or the name is
        /// not registered.
        /// </summary>
        public static bool Show()
        {
            WindowSystem ws = WindowSystem.Current;
            if (ws == null || !WindowRegistry.Has(WindowName))
            {
                return false;
            }
            ws.Show(WindowName);
            return true;
        }

        public void BeforeShow()
        {
        }

        public void OnShow()
        {
            Active("objBlock", false);

            mPager = Host.Port<LuaPager>("pager");
            // The handlers are added before PullRefreshData, so a refresh raised by that pull
            // already reaches RefreshUI.
            DataCenterSupremeGift.RefreshDataEvent += RefreshUI;
            if (mPager != null)
            {
                mPager.OnIndexChanged += OnLevelChange;
            }
            // Each turntable reports the start and end of rolling through OnRolling, which toggles
            // objBlock.
            foreach (UISupremeGifLevelTurnTable it in Tables)
            {
                if (it == null)
                {
                    continue;
                }
                it.AddCallBack(OnRolling);
            }
            mHooked = true;
            DataCenterSupremeGift.PullRefreshData();
        }

        public void BeforeHide()
        {
        }

        public void OnHide()
        {
            if (!mHooked)
            {
                return;
            }
            mHooked = false;

            DataCenterSupremeGift.RefreshDataEvent -= RefreshUI;
            if (mPager != null)
            {
                mPager.OnIndexChanged -= OnLevelChange;
            }
            foreach (UISupremeGifLevelTurnTable it in Tables)
            {
                if (it == null)
                {
                    continue;
                }
                it.RemoveCallBack(OnRolling);
            }
        }

        void Active(string param, bool on)
        {
            GameObject go = Host.Go(param);
            if (go != null)
            {
                go.SetActive(on);
            }
        }

        void OnRolling(bool isRolling)
        {
            Active("objBlock", isRolling);
        }

        /// <summary>
        /// The pager index is zero-based, so index 0 is level 1. Pages below the current level
        /// leave the turntables as they are. Otherwise the table for the level's gear is set to
        /// that level and shown, and every other table is hidden; for example, a level in gear 2
        /// shows tables[1]. If the gear is past the array end, every table is hidden.
        /// </summary>
        void OnLevelChange(int index)
        {
            int level = index + 1;
            if (level < DataCenterSupremeGift.Data.GetCurLevel())
            {
                return;
            }
            int gearTarget = SupremeGiftData.GetLevelGear(level) - 1;
            UISupremeGifLevelTurnTable[] tables = Tables;
            for (int i = 0; i < tables.Length; i++)
            {
                if (tables[i] == null)
                {
                    continue;
                }
                if (i == gearTarget)
                {
                    tables[i].Set(level);
                    tables[i].gameObject.SetActive(true);
                }
                else
                {
                    tables[i].gameObject.SetActive(false);
                }
            }
        }

        /// <summary>
        /// Re-initialises the pager with one page per level config, selecting the first uncollected
        /// level (minus one, because pages are zero-based). Each page item is filled from the level
        /// config at its index.
        /// </summary>
        void RefreshUI()
        {
            SupremeGiftData data = DataCenterSupremeGift.Data;
            IReadOnlyList<SupremeGiftLevel> levels = data.GetAllLevelConfig();
            if (mPager != null)
            {
                mPager.Init(
                    levels.Count,
                    data.GetUnCollectedLevel() - 1,
                    (GameObject go, int i) =>
                    {
                        UISupremeGiftItem item = go.GetComponent<UISupremeGiftItem>();
                        if (item != null)
                        {
                            item.UpdateFromModel(levels[i]);
                        }
                    });
            }

            SetResetTime();
            SetRechargeSlider();
            SetLevelImage();
            SetTurnTable();
        }

        public void SetPage()
        {
            if (mPager != null)
            {
                // Moves the pager back to the first uncollected level, using the same zero-based
                // index as RefreshUI.
                mPager.Select(DataCenterSupremeGift.Data.GetUnCollectedLevel() - 1, false);
            }
        }

        void SetResetTime()
        {
            long resetTime = DataCenterSupremeGift.Data.GetResetTime();
            // The session's time zone in whole hours, or 0 when there is no session.
            int timeZone = CloneApp.Session != null ? CloneApp.Session.TimeZone : 0;
            // The reset time is in unix seconds; adding the zone hours to the UTC value gives the
            // wall-clock time in that zone.
            DateTime local =
                DateTimeOffset.FromUnixTimeSeconds(resetTime).UtcDateTime.AddHours(timeZone);
            // For example, zone 8 prints "UTC+8", zone 0 prints "UTC+0", and zone -5 prints
            // "UTC-5", because the minus sign comes from ToString.
            string resetStr = string.Format(
                CultureInfo.InvariantCulture,
                "{0:yyyy/MM/dd HH:mm:ss} UTC{1}{2}",
                local,
                timeZone >= 0 ? "+" : "",
                timeZone.ToString(CultureInfo.InvariantCulture));

            TMP_Text t = Host.Obj<TMP_Text>("txtResetTime");
            if (t != null)
            {
                t.text = resetStr;
            }
        }

        /// <summary>
        /// The slider shows recharge progress as a percentage of allCZNum on a 0 to 100 scale.
        /// </summary>
        void SetRechargeSlider()
        {
            SupremeGiftData data = DataCenterSupremeGift.Data;
            long allCZNum, curCZNum;
            data.GetCurCZGear(out allCZNum, out curCZNum);

            double curBB = curCZNum;
            Slider slider = Host.Obj<Slider>("slider");
            if (slider != null)
            {
                slider.maxValue = 100;
            }
            if (curBB > 0)
            {
                // Any nonzero recharge shows at least 0.8. For example, 50 of 10000 gives 0.5,
                // which is raised to 0.8, while 2500 of 10000 gives 25; a zero recharge stays at
                // 0.
                curBB = Math.Max(MinSliderNum, curBB / allCZNum * 100.0);
            }
            if (slider != null)
            {
                slider.value = (float)curBB;
            }

            int nextLevel = data.GetNextLevel();
            TMP_Text tNeedCZ = Host.Obj<TMP_Text>("txtNeedCZ");
            // The needed amount is divided by 100 for display. A whole result prints without
            // decimals (1500 gives "15"), and any other value goes through LuaNumber.FloatToString
            // (1550 gives 15.5). If nothing is needed and the top level is reached, the max-level
            // text is shown; otherwise the text is left unchanged.
            if (data.GetNeedCZ() != 0)
            {
                double num = data.GetNeedCZ() / 100.0;
                string str = data.GetNeedCZ() % 100 == 0
                    ? ((long)Math.Floor(num)).ToString(CultureInfo.InvariantCulture)
                    : LuaNumber.FloatToString(num);
                if (tNeedCZ != null)
                {
                    tNeedCZ.text = Lang.Tr("本月仅需再充值{1}USD即可达成至尊Lv.{2}", str, nextLevel);
                }
            }
            else if (data.JudgeIsMax() && tNeedCZ != null)
            {
                tNeedCZ.text = Lang.Tr("恭喜您已解锁最高至尊等级");
            }
        }

        /// <summary>
        /// Makes both icons visible and picks their sprites by the name "zp_djtb" plus level + 1;
        /// at max level the current level is lowered by one first. If a sprite is not found, the
        /// image keeps its previous sprite.
        /// </summary>
        void SetLevelImage()
        {
            SupremeGiftData data = DataCenterSupremeGift.Data;

            Image objNextLevel = Host.Obj<Image>("nextLevel");
            Image objCurLevel = Host.Obj<Image>("curLevel");
            if (objNextLevel != null)
            {
                objNextLevel.gameObject.SetActive(true);
            }
            if (objCurLevel != null)
            {
                objCurLevel.gameObject.SetActive(true);
            }

            int curLevel = data.GetCurLevel();
            int nextLevel = data.GetNextLevel();
            if (data.JudgeIsMax())
            {
                curLevel -= 1;
            }

            Sprite curSprite = WindowRegistry.FindSprite(
                "zp_djtb" + (curLevel + 1).ToString(CultureInfo.InvariantCulture));
            Sprite nextSprite = WindowRegistry.FindSprite(
                "zp_djtb" + (nextLevel + 1).ToString(CultureInfo.InvariantCulture));

            if (objCurLevel != null && curSprite != null)
            {
                objCurLevel.sprite = curSprite;
            }
            if (objNextLevel != null && nextSprite != null)
            {
                objNextLevel.sprite = nextSprite;
            }
        }

        /// <summary>
        /// Hides every turntable, then shows only the one for the target level's gear. The target
        /// is the current level when a daily turntable is pending or a level is uncollected;
        /// otherwise it is the next level. The gear index is range-checked here, so a gear outside
        /// the array leaves all tables hidden.
        /// </summary>
        void SetTurnTable()
        {
            UISupremeGifLevelTurnTable[] tables = Tables;
            foreach (UISupremeGifLevelTurnTable t in tables)
            {
                if (t != null)
                {
                    t.gameObject.SetActive(false);
                }
            }

            SupremeGiftData data = DataCenterSupremeGift.Data;
            int target = data.CheckDailyTurnTable() || data.HasUnCollectedLevel()
                ? data.GetCurLevel()
                : data.GetNextLevel();
            int gearTarget = SupremeGiftData.GetLevelGear(target) - 1;
            if (gearTarget >= 0 && gearTarget < tables.Length && tables[gearTarget] != null)
            {
                tables[gearTarget].Set(target);
                tables[gearTarget].gameObject.SetActive(true);
            }
        }

        /// <summary>
        /// Only BtnRecharge is handled, and it opens the shop.
        /// </summary>
        public void OnButtonClick(string clicked, LuaHost target)
        {
            if (clicked == "BtnRecharge")
            {
                WindowLaunchers.Shop();
            }
        }
    }
}
