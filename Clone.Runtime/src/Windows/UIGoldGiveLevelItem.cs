/*
 * Fills one row of the gold-give level table from the values passed to SetView. The level number
 * is written as invariant-culture text. The accumulated amount and the give limit go through
 * GoldGiveAccount.Display and are formatted with two decimals. A background image is shown on
 * alternate rows. Child references are looked up lazily on the first SetView, so no setup call is
 * needed beforehand.
 */
using System.Globalization;
using Clone.Core.App.Numbers;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Clone.Runtime.Windows
{
    /// <summary>金币赠送等级配置列表里的一行（UIGoldGiveLevelItem.lua）。</summary>
    [PortOf("UIGoldGiveLevelItem.lua")]
    [RequireComponent(typeof(LuaHost))]
    public class UIGoldGiveLevelItem : MonoBehaviour
    {
        private TMP_Text txtGiveLevel;
        private TMP_Text txtAccumulateGold;
        private TMP_Text txtGiveLimit;
        private Image imgBg;

        private bool mInit;
        private void EnsureInit()
        {
            // mInit is set before the lookups, so a child that is not found is never looked up
            // again; it stays null and SetView skips it.
            if (mInit) return;
            mInit = true;
            LuaHost host = LuaHost.Of(this);
            txtGiveLevel = host.Obj<TMP_Text>("txtGiveLevel");
            txtAccumulateGold = host.Obj<TMP_Text>("txtAccumulateGold");
            txtGiveLimit = host.Obj<TMP_Text>("txtGiveLimit");
            imgBg = host.Obj<Image>("imgBg");
        }

        /// <summary>填充一行数据，并按行号奇偶隔行着色（viewIdx 为奇数时显示背景）。</summary>
        public void SetView(int viewIdx, int giveLevel, long accumulate, long giveLimit)
        {
            EnsureInit();
            if (txtGiveLevel != null) txtGiveLevel.text = giveLevel.ToString(CultureInfo.InvariantCulture);
            if (txtAccumulateGold != null)
            {
                txtAccumulateGold.text = NumberUtil.Number2stringWithDecimal(
                    GoldGiveAccount.Display(accumulate), 2);
            }
            if (txtGiveLimit != null)
            {
                txtGiveLimit.text = NumberUtil.Number2stringWithDecimal(
                    GoldGiveAccount.Display(giveLimit), 2);
            }
            // Odd indexes show the background and even ones hide it: 0 hides, 1 shows, and -1 also
            // shows because -1 % 2 is -1.
            if (imgBg != null) imgBg.enabled = viewIdx % 2 != 0;
        }
    }
}
