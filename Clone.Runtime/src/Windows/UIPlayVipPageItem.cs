/*
 * Builds one VIP level page: titles and background by level band, the get, gray and go-play
 * buttons by comparing the page level with the account's level, one rule row per description, one
 * award tile per unlocked perk, and today's and tomorrow's reward texts. Pages are reused, so both
 * tables are cleared before refilling. The get button sends the daily claim, switches to the gray
 * button on success, shows the award window and stores a negative today reward as the claimed
 * mark. GoPlay enters the Olympus scene only when the saved last room type matches a login room
 * config.
 */
using System;
using Clone.Core.App;
using Clone.Core.App.Props;
using Clone.Core.App.Numbers;
using Newtonsoft.Json.Linq;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using Clone.Runtime;

// vip 特权窗口里一个等级的 page 页。
namespace Clone.Runtime.Windows
{
    [PortOf("UIPlayVipPageItem.lua")]
    [RequireComponent(typeof(LuaHost))]
    public class UIPlayVipPageItem : MonoBehaviour, IClickHandler
    {
        // ---- 初始化 ----
        public void InitPage(PlayVipLevel data)
        {
            LuaHost host = LuaHost.Of(this);
            UITableSlot ruleTable = host.Port<UITableSlot>("ruleTable");
            UITableSlot awardTable = host.Port<UITableSlot>("awardTable");
            ruleTable.ClearAppointed();   // 每页复用，清掉上一页挂的子项
            awardTable.ClearAppointed();

            int middleLevel = PlayVipData.MiddleLevel;
            host.Obj<TMP_Text>("lowLevelTitle").gameObject.SetActive(false);
            host.Obj<TMP_Text>("HighLevelTitle1").gameObject.SetActive(false);
            host.Obj<TMP_Text>("HighLevelTitle2").gameObject.SetActive(false);
            Image bg = host.Obj<Image>("bgImage");

            if (data.level <= middleLevel)
            {
                TMP_Text title = host.Obj<TMP_Text>("lowLevelTitle");
                title.text = "VIP" + data.level;
                title.gameObject.SetActive(true);
                Sprite low = host.Get("lowLevelBg")?.obj as Sprite;
                if (bg != null && low != null) bg.sprite = low;
            }
            else
            {
                foreach (string n in new[] { "HighLevelTitle1", "HighLevelTitle2" })
                {
                    TMP_Text title = host.Obj<TMP_Text>(n);
                    title.text = "VIP" + data.level;
                    title.gameObject.SetActive(true);
                }
                Sprite high = host.Get("highLevelBg")?.obj as Sprite;
                if (bg != null && high != null) bg.sprite = high;
            }

            int playVipLevel = PlayVipData.PlayVipLevelOfAccount;
            long todayReward = PlayVipData.TodayDailyReward;
            GameObject getBtn = host.Go("getBtn");
            GameObject grayBtn = host.Go("getGrayBtn");
            GameObject goPlayBtn = host.Go("goPlayBtn");
            // On the account's own level a non-negative today reward shows the get button and a
            // negative one the gray button; higher levels show go-play and lower levels show gray.
            if (data.level == playVipLevel)
            {
                getBtn.SetActive(todayReward >= 0);
                grayBtn.SetActive(todayReward < 0);
                goPlayBtn.SetActive(false);
            }
            else if (data.level > playVipLevel)
            {
                getBtn.SetActive(false);
                grayBtn.SetActive(false);
                goPlayBtn.SetActive(true);
            }
            else
            {
                getBtn.SetActive(false);
                grayBtn.SetActive(true);
                goPlayBtn.SetActive(false);
            }

            // 左列：规则条（预制件按当前子配置灌图标 + 文案）
            for (int i = 0; i < data.desc.Length; i++)
                ruleTable.LoadPrefab("PlayVIPRuleItem")?
                    .GetComponent<UIPlayVipRuleItem>()?
                    .SetIcon(data.descType[i], data.desc[i], data.level);

            // 右列：解锁的特权（道具 + 就坐播报 + 上线播报 + 增值特权占位）
            int index = 1;
            // Perks add tiles in a fixed order, each taking the next index from 1; e.g. a level
            // with a chat frame and login broadcast gives them 1 and 2, and the custom-service
            // tile reuses the next index without advancing it.
            if (data.headFrameId != 0)
                awardTable.LoadPrefab("PlayVipAwardItem")?
                    .GetComponent<UIPlayVipAwardItem>()?
                    .SetProp(data.headFrameId, index++, data.level);
            if (data.chatFrameId != 0)
                awardTable.LoadPrefab("PlayVipAwardItem")?
                    .GetComponent<UIPlayVipAwardItem>()?
                    .SetProp(data.chatFrameId, index++, data.level);
            if (data.sitDownEffect)
                awardTable.LoadPrefab("PlayVipAwardItem")?
                    .GetComponent<UIPlayVipAwardItem>()?
                    .SetOtherAwardNum(1, data.level, index++);
            if (data.loginBroadcast)
                awardTable.LoadPrefab("PlayVipAwardItem")?
                    .GetComponent<UIPlayVipAwardItem>()?
                    .SetOtherAwardNum(2, data.level, index++);
            if (data.customService)
                awardTable.LoadPrefab("PlayVipAwardItem")?
                    .GetComponent<UIPlayVipAwardItem>()?
                    .SetVipShow(index);

            // Lua: NumberUtility.Num2Comma_SpriteStr_Gold(GetDisplayJQ(floor(|yesterdayPlay| × rewardFactor), goldScale))
            long goldScale = CloneApp.Session != null ? CloneApp.Session.GoldScale : 1;
            // Today's figure floors the absolute value of yesterday's play times the factor before
            // display scaling; e.g. −1234 with factor 0.01 gives 12. Tomorrow's uses today's play
            // as is.
            host.Obj<TMP_Text>("todayReward").text =
                NumberUtil.Num2Comma_SpriteStr_Gold(NumberUtil.GetDisplayJQ(
                    (long)Math.Floor(Math.Abs(PlayVipData.YesterdayPlay) * data.rewardFactor), goldScale));
            host.Obj<TMP_Text>("tomorrowReward").text =
                NumberUtil.Num2Comma_SpriteStr_Gold(NumberUtil.GetDisplayJQ(
                    (long)Math.Floor(PlayVipData.TodayPlay * data.rewardFactor), goldScale));
        }

        // ---- 快速开始（尚未玩过场次兜底场景） ----
        public static void GoPlay()
        {
            SessionInfo s = CloneApp.Session;
            // The key holds the user id; with no session or a non-numeric saved value, control
            // falls through to the toast.
            string lastRoomType = s != null
                ? PlayerPrefs.GetString("LastRoomType_" + s.UserId, "")
                : "";
            if (!string.IsNullOrEmpty(lastRoomType) && int.TryParse(lastRoomType, out int roomType))
            {
                // 用户登录返回里的奥林匹斯房型数组 · 有该上次玩过的房型 → 进场次选择(Lua MatchScene:_start)
                JArray rooms = (s?.GameLogin?["roomInfoConfigs"]) as JArray;
                if (rooms != null)
                {
                    foreach (JToken r in rooms)
                    {
                        // The first room with both the saved room type and game mode 2101 loads
                        // the Olympus scene and returns before the toast.
                        if ((int)r["roomType"] == roomType && (int)r["gameMode"] == 2101)
                        {
                            SceneFlow.LoadOlympus();
                            return;
                        }
                    }
                }
            }
            Toast.NotInCloneYet("quick play (GameFlowController:QuickEnter)");
        }

        public void OnButtonClick(string clicked, LuaHost target)
        {
            switch (clicked)
            {
                case "BtnGet": BtnGet(); break;
                case "BtnGo": GoPlay(); break;
                default: Toast.NotInCloneYet(clicked); break;
            }
        }

        private void BtnGet()
        {
            long todayReward = PlayVipData.TodayDailyReward;
            // Zero shows the no-play tip, a positive value claims, and a negative value does
            // nothing.
            if (todayReward == 0)
            {
                // Lua：ShowTips("由于您昨天没有玩游戏，所以今天无法领取哦~")
                WindowApi.ShowTips(Lang.Tr("由于您昨天没有玩游戏，所以今天无法领取哦~"));
            }
            else if (todayReward > 0)
            {
                GetDailyReward();
            }
        }

        private void GetDailyReward()
        {
            JObject response;
            // The request and the claim post-processing both run inside the AccountJQ.Silent
            // scope; only a successful result changes the buttons.
            using (AccountJQ.Silent()) // Lua withoutAccountJQ
            {
                response = CloneApp.Send("playVip/gainDailyReward.do");
                EngagementClaims.AfterClaim(response);
            }
            if (!HttpResult.Ok(response)) return;

            LuaHost host = LuaHost.Of(this);
            host.Go("getBtn")?.SetActive(false);
            host.Go("getGrayBtn")?.SetActive(true);

            // Missing data or rewardJQ reads as 0.
            long rewardJQ = (long?)response["data"]?["rewardJQ"] ?? 0;
            UIPlayVipWindow vipWin = GetComponentInParent<UIPlayVipWindow>();
            // 同款奖励弹窗(GetHongBaoAward / UIRewardInfoWindow)
            if (!GetAwardWindow.ShowAsync(win =>
            {
                // In this callback today's reward is set to minus yesterday's play and the parent
                // window's page is refreshed; when ShowAsync returns false, the else branch does
                // the same without the award window.
                win.SetInfo(new long[] { 0 }, new long[] { rewardJQ });
                // 奖励弹窗打开后，本地强制置负 → 「已领取」标记(Lua openCommonAwardWindow 回调)
                PlayVipData.SetTodayDailyReward(-Math.Abs(PlayVipData.YesterdayPlay));
                if (vipWin != null) vipWin.SetPage();
            }, rewardJQ))
            {
                // 无异步打开能力时退化：先置负再刷一次(Lua:self:getMyDailyReward():SetPage())
                PlayVipData.SetTodayDailyReward(-Math.Abs(PlayVipData.YesterdayPlay));
                if (vipWin != null) vipWin.SetPage();
            }
        }
    }
}
