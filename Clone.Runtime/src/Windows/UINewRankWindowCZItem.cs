/*
 * Rank row that draws its progress through the shared SetProgress helper before the base class
 * fills the common fields.
 */
using Newtonsoft.Json.Linq;

namespace Clone.Runtime.Windows
{
    /// <summary>
    /// Source: Assets/Scripts/Windows/UINewRankWindowCZItem.lua
    /// </summary>
    [PortOf("UINewRankWindowCZItem.lua")]
    public class UINewRankWindowCZItem : UINewRankWindowItemBase
    {
        public override void SetItemInfo(JObject info, int rankNum, RankData mgr)
        {
            UINewRankWindowItemBase.SetProgress(LuaHost.Of(this), info, mgr);
            base.SetItemInfo(info, rankNum, mgr);
        }
    }
}
