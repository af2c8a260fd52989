/*
 * Fills one award tile on a VIP level page in one of three forms: a prop picture with a count, a
 * value-added placeholder, or a switch-style broadcast perk with its icon and caption. SetProp and
 * SetOtherAwardNum hide every optional element through RefreshUI before enabling their own, while
 * SetVipShow only swaps the two root objects. Background and title choice split on
 * PlayVipData.MiddleLevel.
 */
using UnityEngine;
using Clone.Runtime;

/*
 * vip 特权窗口里标题下方那一排特权图片。三种形态：
 *   SetProp       —— 本等级解锁的道具（头像框 / 聊天框），显示道具图 + 数量
 *   SetVipShow    —— 该等级才有的增值特权（在线互动 / 专员管家）
 *   SetOtherAwardNum —— 就坐播报 / 上线播报这类"开关"特权
 */
namespace Clone.Runtime.Windows
{
    [PortOf("UIPlayVipAwardItem.lua")]
    [RequireComponent(typeof(LuaHost))]
    public class UIPlayVipAwardItem : MonoBehaviour, IClickHandler
    {
        /// <summary>
        /// Looked up on every access rather than cached.
        /// </summary>
        private LuaHost Host => LuaHost.Of(this);

        // Lua：RefreshUI —— 三种形态共有的"先总关一遍"
        private void RefreshUI()
        {
            Host.Go("awardObj").SetActive(false);
            Host.Go("VIPObj").SetActive(false);
            Host.Go("imgProp")?.SetActive(false);
            Host.Obj<UnityEngine.UI.Image>("icon").gameObject.SetActive(false);
            Host.Obj<TMPro.TMP_Text>("awardNum").gameObject.SetActive(false);
            Host.Go("txtSitDownEff")?.SetActive(false);
            Host.Go("txtLoginBroadcast")?.SetActive(false);
        }

        // Lua：SetBg(bgType) —— bgType 就是等级
        private void SetBg(int level)
        {
            // Levels at or below the middle level take the low background; e.g. with middle level
            // 5, level 5 is low and 6 is high.
            bool low = level <= PlayVipData.MiddleLevel;
            Host.Go("lowLevelBg").SetActive(low);
            Host.Go("highLevelBg").SetActive(!low);
        }

        // ---- 三种形态 ----
        public void SetProp(int propId, int index, int level)
        {
            RefreshUI();
            Host.Go("awardObj").SetActive(true);
            Host.Go("VIPObj").SetActive(false);
            Host.Go("imgProp").SetActive(true);
            Host.Obj<UnityEngine.UI.Image>("icon").gameObject.SetActive(false);
            TMPro.TMP_Text title = Host.Obj<TMPro.TMP_Text>(
                level <= PlayVipData.MiddleLevel ? "lowLevelTitle" : "highLevelTitle");
            if (title != null) title.text = "VIP" + level;

            TMPro.TMP_Text num = Host.Obj<TMPro.TMP_Text>("awardNum");
            num.gameObject.SetActive(true);
            // The count reads one whatever the prop.
            num.text = "1"; // Lua 原文

            // 道具图走 LoadPropIcon。
            Host.Port<UIPropIcon>("imgProp")?.LoadPropIcon(propId);

            SetBg(level);
        }

        /// <summary>Lua SetVipShow(index)：增值特权占位，只亮一列专属背景。</summary>
        public void SetVipShow(int index)
        {
            Host.Go("awardObj").SetActive(false);
            Host.Go("VIPObj").SetActive(true);
        }

        public void SetOtherAwardNum(int type, int level, int index)
        {
            RefreshUI();
            Host.Go("awardObj").SetActive(true);
            Host.Go("VIPObj").SetActive(false);
            SetBg(level);
            // 高低两档标题都写上等级。
            foreach (string titleName in new[] { "lowLevelTitle", "highLevelTitle" })
            {
                TMPro.TMP_Text title = Host.Obj<TMPro.TMP_Text>(titleName);
                if (title != null) title.text = "VIP" + level;
            }
            UnityEngine.UI.Image icon = Host.Obj<UnityEngine.UI.Image>("icon");
            icon.gameObject.SetActive(true);
            // Type 1 selects the sit-down sprite and caption, any other type the login-broadcast
            // ones; the sprite is replaced only when found.
            var sp = WindowRegistry.FindSprite(type == 1 ? "vipwf_icon1" : "vipwf_icon4");
            if (sp != null) icon.sprite = sp;
            Host.Go(type == 1 ? "txtSitDownEff" : "txtLoginBroadcast")?.SetActive(true);
        }

        // ---- 按钮 ----
        public void OnButtonClick(string clicked, LuaHost target)
        {
            if (clicked == "BtnVip") BtnVip();
        }

        private void BtnVip()
        {
            int playVipLevel = PlayVipData.PlayVipLevelOfAccount;
            // The service level is the 1-based position of the first level config with
            // customService, e.g. index 3 gives level 4 and accounts at level 4 or above reach the
            // service branch; FindIndex returns −1 when none has it, giving 0, which sends every
            // account to the locked tip.
            int serviceLevel = PlayVipData.Levels.FindIndex(l => l.customService) + 1;
            if (serviceLevel > 0 && playVipLevel >= serviceLevel)
            {
                Toast.NotInCloneYet("UIPrivateCustomerServiceWindow");
            }
            else
            {
                // Lua：ShowTips("该等级尚未解锁，快去玩游戏吧~")
                WindowApi.ShowTips(Lang.Tr("该等级尚未解锁，快去玩游戏吧~"));
            }
        }
    }
}
