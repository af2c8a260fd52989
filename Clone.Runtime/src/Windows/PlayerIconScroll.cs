using System.Collections.Generic;
using UnityEngine;

namespace Clone.Runtime.Windows
{
    /// <summary>
    /// PlayerIconScroll.lua -- the badge strip beside a player's head
    /// (VipIcon, PartnerLogo, ServiceAccount) over the osa scroller.
    /// SetInfo counts the badges but builds none.
    /// </summary>
    [PortOf("PlayerIconScroll.lua")]
    [RequireComponent(typeof(LuaHost))]
    public class PlayerIconScroll : MonoBehaviour
    {
        /// <summary>
        /// Compile-time false; it has no effect in the code shown.
        /// </summary>
        public const bool OpenRankMatch = false;

        CloneListView mOsa;
        CloneListView Osa
        {
            get
            {
                if (mOsa == null)
                    mOsa = LuaHost.Of(this).Go("osa")?.GetComponent<CloneListView>();
                return mOsa;
            }
        }

        /// <summary>The badge count SetInfo computed.</summary>
        public int LastCount { get; private set; }

        /// <summary>
        /// Disabling clears the scroller and the count, so a re-enabled strip starts empty.
        /// </summary>
        void OnDisable() => Reset();

        /// <summary>
        /// Counts the badges to show and returns the count.
        /// </summary>
        public int SetInfo(bool playVipBadge, int partnerFlag, bool isService)
        {
            // Order is VipIcon, PartnerLogo, ServiceAccount; only partnerFlag equal to 1 counts as
            // a partner.
            var tag = new List<string>();
            if (playVipBadge) tag.Add("VipIcon");
            if (partnerFlag == 1) tag.Add("PartnerLogo");
            if (isService) tag.Add("ServiceAccount");
            // The count is recorded even though no badge items are created.
            LastCount = tag.Count;
            if (tag.Count > 0)
                Debug.LogWarning($"[Clone windows] PlayerIconScroll: {tag.Count} badge(s) to show; the badge items are not built (lane B4-L2)");
            return tag.Count;
        }

        public void Reset()
        {
            Osa?.Clear();
            LastCount = 0;
        }
    }
}
