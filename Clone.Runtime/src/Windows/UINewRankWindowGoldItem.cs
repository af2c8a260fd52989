/*
 * Rank row that writes the JQNum amount, after GetDisplayJQ with the session's gold scale (1
 * without a session), through NumToSpriteStrWithKMB into goldNum, then lets the base class fill
 * the common fields.
 */
using Clone.Core.App.Numbers;
using Newtonsoft.Json.Linq;

namespace Clone.Runtime.Windows
{
    /// <summary>
    /// Source: Assets/Scripts/Windows/UINewRankWindowGoldItem.lua
    /// </summary>
    [PortOf("UINewRankWindowGoldItem.lua")]
    public class UINewRankWindowGoldItem : UINewRankWindowItemBase
    {
        public override void SetItemInfo(JObject info, int rankNum, RankData mgr)
        {
            // gold amount scaled by the session's gold scale, with 2 decimals
            long scale = (CloneApp.Session != null) ? CloneApp.Session.GoldScale : 1L;
            LuaHost.Of(this).Obj<TMPro.TMP_Text>("goldNum").text =
                NumberUtil.NumToSpriteStrWithKMB(NumberUtil.GetDisplayJQ((long)info["JQNum"], scale), 2);
            base.SetItemInfo(info, rankNum, mgr);
        }
    }
}
