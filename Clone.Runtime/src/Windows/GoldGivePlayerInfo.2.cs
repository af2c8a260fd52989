/*
 * Rank player info extended with one gift record shown for that player.
 */
using Clone.Core.App.GoldGive;
using Newtonsoft.Json.Linq;

namespace Clone.Runtime.Windows
{
    /// <summary>
    /// 金币赠送玩家详情。
    /// </summary>
    public sealed class GoldGivePlayerInfo : RankPlayerInfo
    {
        public GoldGiveHistoryInfo giveInfo;
    }
}
