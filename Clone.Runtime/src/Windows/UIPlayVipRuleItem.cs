/*
 * Sets one rule row on a VIP page: its text, at most one lit type icon, and for types 0 and 2 a
 * high or low variant chosen by level band. PlayVipLevel is the per-level config the page reads.
 */
using UnityEngine;
using Clone.Runtime;

/*
 * vip 特权窗口里一条"特权名"行：图标清单 SP_ruleTypeIcon[4] + 文案 misc_ruleText。
 * descType 决定亮哪个图标；等级位于中位以下时，descType 0/2 换成低档底图。
 */
namespace Clone.Runtime.Windows
{
    [PortOf("UIPlayVipRuleItem.lua")]
    [RequireComponent(typeof(LuaHost))]
    public class UIPlayVipRuleItem : MonoBehaviour
    {
        public void SetIcon(int type, string text, int level)
        {
            LuaHost host = LuaHost.Of(this);
            bool lowLevel = level <= PlayVipData.MiddleLevel;
            host.Obj<TMPro.TMP_Text>("ruleText").text = text;

            // 图标清单：只亮当前类型那一格
            var icons = host.GoArray("ruleTypeIcon");
            foreach (var icon in icons)
                if (icon != null) icon.SetActive(false);
            // A type outside the icon list leaves every icon hidden but still sets the text.
            if (type >= 0 && type < icons.Count && icons[type] != null)
                icons[type].SetActive(true);

            // type 0 / 2 按等级高低切底图
            if (type == 0)
            {
                // Other types leave both pairs of variant objects as they were.
                host.Go("highCommon")?.SetActive(!lowLevel);
                host.Go("lowCommon")?.SetActive(lowLevel);
            }
            else if (type == 2)
            {
                host.Go("highLevelUpIcon")?.SetActive(!lowLevel);
                host.Go("lowLevelUpIcon")?.SetActive(lowLevel);
            }
        }
    }

    /// <summary>playVip/queryVipGiftInfo.do 返回里一条等级配置。</summary>
    public sealed class PlayVipLevel
    {
        public int level;
        public string[] desc;       // 特权文案
        public int[] descType;      // 图标类型下标
        public long play;           // 升级所需有效投注
        /// <summary>
        /// The page multiplies play amounts by this and floors the result for the reward texts.
        /// </summary>
        public double rewardFactor; // 每日返奖系数
        /// <summary>
        /// The page adds an award tile for a frame only when its id is nonzero.
        /// </summary>
        public int headFrameId;     // 0 = 无
        public int chatFrameId;     // 0 = 无
        public bool sitDownEffect;
        public bool loginBroadcast;
        public bool customService;
        /// <summary>
        /// Lua `data.reliefMoney` —— 该 VIP 等级的救济金；后端没给时为 null。
        /// </summary>
        public long? reliefMoney;
    }
}
