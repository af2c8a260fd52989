/*
 * Rebuilds the current-level progress display from the VIP config and the give-level manager. The
 * config's experience thresholds become the bar's nodes, and the manager's total becomes the bar's
 * value. The level the manager computes selects the icon, and the amount still needed is shown as
 * text. Every amount passes through GoldGiveAccount.Display first, so the nodes and the value
 * share one scale.
 */
using System.Collections.Generic;
using Clone.Core.App.GoldGive;
using Clone.Core.App.Numbers;
using TMPro;
using UnityEngine;

namespace Clone.Runtime.Windows
{
    /// <summary>当前等级进度条（UIGoldGiveLevelProgressItem.lua）：升级所需的节点 + 已累积经验数字。</summary>
    [PortOf("UIGoldGiveLevelProgressItem.lua")]
    [RequireComponent(typeof(LuaHost))]
    public class UIGoldGiveLevelProgressItem : MonoBehaviour
    {
        private TMP_Text txtNumLeftToUpgrade;
        private UILuaIcon ggLevelIcon;
        private LuaExpBar expBar;

        public UILuaIcon LevelIcon { get { EnsureInit(); return ggLevelIcon; } }
        public TMP_Text LeftText { get { EnsureInit(); return txtNumLeftToUpgrade; } }

        private bool mInit;
        private void EnsureInit()
        {
            if (mInit) return;
            mInit = true;
            LuaHost host = LuaHost.Of(this);
            txtNumLeftToUpgrade = host.Obj<TMP_Text>("txtNumLeftToUpgrade");
            ggLevelIcon = host.Port<UILuaIcon>("ggLevelIcon");
            expBar = host.Port<LuaExpBar>("expBar");
        }

        /// <summary>重算节点 + 已累积经验：用配置的经验节点初始化进度条，设置当前累计经验，
        /// 按当前赠送等级加载等级图标，并显示升级还需的数量。</summary>
        public void RefreshBar()
        {
            EnsureInit();
            VipGoldGiveConfig conf = DataCenterVip.Config;

            List<double> expArray = new List<double>();
            foreach (long exp in GoldGiveLimits.ExpArr(conf))
                expArray.Add(GoldGiveAccount.Display(exp));
            // Init must run before SetExp so that the value is placed against the freshly built
            // nodes rather than the old ones.
            expBar?.Init(expArray);

            MgrGoldGiveLevel mgr = DataCenterGoldGive.Get().mgrLevel;
            expBar?.SetExp(GoldGiveAccount.Display(mgr.GetTotalJQForGive()));

            // A single call returns the give level and, through the out parameter, the amount
            // still needed; both are used below.
            int giveLv = mgr.CalcGetGiveJQExps(out long needJQ);
            ggLevelIcon?.LoadGoldGiveLevelIcon(giveLv);

            if (txtNumLeftToUpgrade != null)
            {
                txtNumLeftToUpgrade.text = NumberUtil.Number2stringWithDecimal(
                    GoldGiveAccount.Display(needJQ), 2);
            }
        }
    }
}
