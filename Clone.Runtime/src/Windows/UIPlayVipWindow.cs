/*
 * Drives the play VIP window. On show it pulls main data, then fills a pager of level pages and a
 * top strip with the current and next VIP icons, the bet still needed and an exp bar. When the
 * next award level has been reached, the pager opens on that page and claims the award. After the
 * award dialog's callback, the next award level advances and SetPage runs one frame later, which
 * can claim the following level too. While enabled, the window redraws on PlayVipData.ExpPushed
 * and swaps the background sprite at PlayVipData.MiddleLevel as pages change.
 */
using System;
using System.Collections;
using System.Globalization;
using Clone.Core;
using Clone.Core.App.Engagement;
using Clone.Core.App.Numbers;
using Newtonsoft.Json.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Clone.Runtime.Windows
{
    /// <summary>
    /// PlayVIP 窗体（源 <c>UIPlayVipWindow.lua</c>）。
    /// </summary>
    [PortOf("UIPlayVipWindow.lua")]
    [RequireComponent(typeof(LuaHost))]
    public class UIPlayVipWindow : MonoBehaviour, IWindowEvents, IClickHandler
    {
        LuaHost mHost;
        LuaPager mPager;
        LuaExpBar mExpBar;
        UIVipIcon mCurVip, mNextVip;
        Image mBgImage;
        GameObject mTop, mTime, mTips;
        TMP_Text mRangeTime, mExpText;
        Sprite mLowLevelBg, mHighLevelBg;
        bool mHooked; // 悬停提示只挂一次

        /// <summary>
        /// Returns once mHost is set, so the pager handler at the end is attached only once even
        /// though OnEnable and OnShow call this too.
        /// </summary>
        void EnsureInit()
        {
            if (mHost != null) return;
            mHost = LuaHost.Of(this);
            mPager = mHost.Port<LuaPager>("pager");
            mExpBar = mHost.Port<LuaExpBar>("expBar");
            mCurVip = mHost.Port<UIVipIcon>("curVip");
            mNextVip = mHost.Port<UIVipIcon>("nextVip");
            mBgImage = mHost.Obj<Image>("bgImage");
            mTop = mHost.Go("top");
            mTime = mHost.Go("time");
            mTips = mHost.Go("tips");
            mRangeTime = mHost.Obj<TMP_Text>("rangeTimeTxt");
            mExpText = mHost.Obj<TMP_Text>("expText");
            mLowLevelBg = mHost.Get("lowLevelBg")?.obj as Sprite;
            mHighLevelBg = mHost.Get("highLevelBg")?.obj as Sprite;

            mPager.OnIndexChanged += OnIndexChange;
        }

        void Awake() => EnsureInit();

        // 里程碑分界点换底图
        void OnIndexChange(int index)
        {
            // Page indices are 0-based. With middle 2, page indices 3 and up use the high sprite.
            var bg = index > PlayVipData.MiddleLevel ? mHighLevelBg : mLowLevelBg;
            if (mBgImage != null && bg != null) mBgImage.sprite = bg;
        }

        // 挂打码值推送与周期悬停提示
        void OnEnable()
        {
            EnsureInit();
            // Removing before adding leaves exactly one subscription, however often OnEnable runs.
            PlayVipData.ExpPushed -= OnExpPushed;
            PlayVipData.ExpPushed += OnExpPushed;
            // Hover triggers are added once per enable cycle; OnDisable removes them and clears
            // mHooked.
            if (mHooked || mTime == null) return;
            mHooked = true;
            EventTriggerUtil.Add(mTime, EventTriggerType.PointerEnter, _ => mTips.SetActive(true));
            EventTriggerUtil.Add(mTime, EventTriggerType.PointerExit, _ => mTips.SetActive(false));
        }

        public void BeforeShow() { }

        public void OnShow()
        {
            EnsureInit();
            // Top, pager and tips start hidden and stay hidden if the main-data request fails.
            mTop.SetActive(false);
            mPager.gameObject.SetActive(false);
            mTips.SetActive(false);
            if (!PlayVipData.PullMainData()) return;
            InitPage();
            SetTop();
        }

        void InitPage()
        {
            mPager.gameObject.SetActive(true);
            var awardLv = PlayVipData.GetNextAwardLevel();
            var curLv = PlayVipData.PlayVipLevelOfAccount;
            // An award is due when a positive next award level has been reached. For example, next
            // award 3 at level 4 opens page index 2 and claims level 3.
            var needAward = awardLv > 0 && curLv >= awardLv;
            // Page i is built from Levels[i], so there is one page per level row.
            mPager.Init(PlayVipData.Levels.Count, needAward ? awardLv - 1 : StartPage(), (go, i) =>
                go.GetComponent<UIPlayVipPageItem>()?.InitPage(PlayVipData.Levels[i]));
            if (needAward) PullGetLevelAward(awardLv);
        }

        // 有今日可领额度时停在当前档的前一页
        static int StartPage()
        {
            var lv = PlayVipData.PlayVipLevelOfAccount;
            // Page index lv shows Levels[lv], the next level's row. With a positive daily reward
            // and a level above 0, it steps back to the current level's page.
            if (PlayVipData.TodayDailyReward <= 0L || lv <= 0) return lv;
            return lv - 1;
        }

        /// <summary>
        /// Makes the same choice as InitPage but only moves the existing pager. It runs again after
        /// each claim, so a player several levels past the award level claims them one by one.
        /// </summary>
        public void SetPage()
        {
            var awardLv = PlayVipData.GetNextAwardLevel();
            var curLv = PlayVipData.PlayVipLevelOfAccount;
            if (awardLv > 0 && curLv >= awardLv)
            {
                mPager.Select(awardLv - 1, notScroll: false);
                PullGetLevelAward(awardLv);
            }
            else mPager.Select(StartPage(), notScroll: false);
        }

        // POST playVip/gainLevelAward.do 领等级奖励
        void PullGetLevelAward(int level)
        {
            JObject ret;
            // 静默领取
            using (AccountJQ.Silent())
            {
                ret = CloneApp.Send("playVip/gainLevelAward.do", new System.Collections.Generic.Dictionary<string, string> { ["level"] = level.ToString(CultureInfo.InvariantCulture) }, auth: true);
                // AfterClaim receives the raw response, failed or not, before the OK check below.
                EngagementClaims.AfterClaim(ret);
            }
            if (!HttpResult.Ok(ret)) return;
            // Data maps prop id strings to counts. Key "0" is kept in the id list and is also
            // passed separately as the money amount.
            if (!(ret["data"] is Newtonsoft.Json.Linq.JObject rewards)) return;
            var ids = new System.Collections.Generic.List<long>();
            var nums = new System.Collections.Generic.List<long>();
            foreach (var r in rewards)
            {
                ids.Add(long.Parse(r.Key, CultureInfo.InvariantCulture));
                nums.Add((long)r.Value);
            }
            var moneyCent = rewards["0"] != null ? (long)rewards["0"] : 0L;
            GetAwardWindow.ShowAsync(win => win.SetInfo(ids, nums, () =>
            {
                // 只装备小类 2 与 1 的道具
                var equip = new System.Collections.Generic.List<long>();
                foreach (var id in ids)
                {
                    var cfg = PropConfig.Get(id);
                    if (cfg != null && (cfg.SmallType == 2 || cfg.SmallType == 1)) equip.Add(id);
                }
                BagWindowData.EquipPropByIds(equip);
                // Advances from the stored next award level, not from the level argument.
                PlayVipData.SetNextAwardLevel(PlayVipData.GetNextAwardLevel() + 1);
                CloneRunner.Run(NextFrame(() =>
                {
                    // Unity's overloaded null check skips SetPage if the window was destroyed
                    // during the frame delay.
                    if (this != null) SetPage();
                }));
            }), moneyCent);
        }

        // 下一帧再执行
        static IEnumerator NextFrame(Action a)
        {
            yield return null;
            a();
        }

        void SetTop()
        {
            mRangeTime.text = PlayVipData.CalcPeriod;
            var curLv = PlayVipData.PlayVipLevelOfAccount;
            mCurVip.LoadVipIcon(curLv, false, false);
            // Without a session the gold scale falls back to 1.
            var goldScale = CloneApp.Session != null ? CloneApp.Session.GoldScale : 1L;
            var list = PlayVipData.Levels;
            // Levels[curLv] is the next level's row; at level 2, for example, the needed play is
            // row index 2's threshold minus the current exp. At the top level no such row exists,
            // so the next icon repeats the current level and the hint hides.
            if (curLv < list.Count)
            {
                var needPlay = list[curLv].play - PlayVipData.Exp;
                mNextVip.LoadVipIcon(curLv + 1, false, false);
                mExpText.gameObject.SetActive(true);
                mExpText.text = Lang.Tr("仅需再下注{1}即可升级为VIP{2}",
                    NumberUtil.GetDisplayJQ(needPlay, goldScale), curLv + 1);
            }
            else
            {
                mNextVip.LoadVipIcon(curLv, false, false);
                mExpText.gameObject.SetActive(false);
            }

            // 0 起点 + 各档门槛
            var moneyArr = new System.Collections.Generic.List<double> { 0 };
            foreach (var lv in list) moneyArr.Add((double)NumberUtil.GetDisplayJQ(lv.play, goldScale));
            mExpBar.Init(moneyArr);
            mExpBar.SetExp(NumberUtil.GetDisplayJQ(PlayVipData.Exp, goldScale));
            mTop.SetActive(true);
        }

        public void BeforeHide() { }

        public void OnHide() { }

        // 推送打码值，窗体显示中刷新顶部
        void OnExpPushed(int lastLevel, int curLevel, long exp)
        {
            // Pushes are ignored until a successful OnShow has shown the top strip.
            if (mTop == null || !mTop.activeSelf) return;
            SetTop();
            // Pages are rebuilt, with a possible award claim, only when the push crosses a level
            // threshold.
            if (lastLevel != curLevel) InitPage();
        }

        void OnDisable()
        {
            PlayVipData.ExpPushed -= OnExpPushed;
            if (mTime != null) EventTriggerUtil.Remove(mTime);
            mHooked = false;
        }

        public void OnButtonClick(string clicked, LuaHost target)
        {
            if (clicked == "BtnGo")
            {
                UIPlayVipPageItem.GoPlay();
                return;
            }

            Toast.NotInCloneYet(clicked);
        }
    }
}
