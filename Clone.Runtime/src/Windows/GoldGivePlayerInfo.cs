/*
 * Holds a player's basic info paired with a gold-give history record.
 */
using Clone.Core.Chat.Data;
using UnityEngine.UI;

namespace Clone.Runtime.Windows
{
    public sealed class GoldGivePlayerInfo
    {
        public PlayerBasicInfo basicInfo;
        public Clone.Core.App.GoldGive.GoldGiveHistoryInfo giveInfo;
    }
}
