/*
 * Rank row that draws its progress through the shared SetProgress helper first, then lets the base
 * class fill the common fields.
 */
using Newtonsoft.Json.Linq;

namespace Clone.Runtime.Windows
{
    /// <summary>
    /// Source: Assets/Scripts/Windows/UINewRankWindowGiveItem.lua
    /// </summary>
    [PortOf("UINewRankWindowGiveItem.lua")]
    public class UINewRankWindowGiveItem : UINewRankWindowItemBase
    {
        public override void SetItemInfo(JObject info, int rankNum, RankData mgr)
        {
            UINewRankWindowItemBase.SetProgress(LuaHost.Of(this), info, mgr);
            base.SetItemInfo(info, rankNum, mgr);
        }
    }
}
