using Clone.Core.Chat.Data;
using UnityEngine;

namespace Clone.Runtime.Chat
{
    /// <summary>
    /// Counts the partner and service badges a player would show
    /// (PlayerBasicInfo.partnerFlag/serviceFlag equal to 1) and logs the count,
    /// because the badge items are not built. Missing flags leave the count at 0.
    /// </summary>
    [PortOf("PlayerIconGroup.lua")]
    [RequireComponent(typeof(LuaHost))]
    public class PlayerIconGroup : MonoBehaviour
    {
        /// <summary>How many badges the last OnUpdate showed (0 to 2).</summary>
        public int LastCount { get; private set; }

        /// <summary>
        /// width, height and gap are accepted but not used by this count.
        /// </summary>
        public void OnUpdate(PlayerBasicInfo playerInfo, float width, float height, float gap = 5f)
        {
            if (playerInfo == null) return;
            int count = 0;
            // Only the exact value 1 counts; any other flag value leaves the badge off.
            if (playerInfo.partnerFlag == 1) count++;  // PartnerIcon
            if (playerInfo.serviceFlag == 1) count++;  // ServiceIcon
            LastCount = count;
            if (count > 0)
                Debug.LogWarning($"[Clone chat] PlayerIconGroup: {count} badge(s) to show; the badge items are not built");
        }
    }
}
