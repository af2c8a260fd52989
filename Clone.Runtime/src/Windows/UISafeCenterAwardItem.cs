using UnityEngine;

namespace Clone.Runtime.Windows
{
    /// A bind reward entry shown inside UISafeCenterItem: the prop icon and its amount.
    [PortOf("UISafeCenterAwardItem.lua")]
    [RequireComponent(typeof(LuaHost))]
    public class UISafeCenterAwardItem : MonoBehaviour
    {
        public int PropId { get; private set; }
        public long PropNum { get; private set; }

        /// Called by the parent item for each award entry it instantiates.
        public void SetInfo(int propId, long propNum)
        {
            PropId = propId;
            PropNum = propNum;

            var host = LuaHost.Of(this);
            // Both ports may be missing; the ?. leaves the entry without an icon or amount instead
            // of throwing.
            host.Port<UIPropIcon>("icon")?.LoadPropIcon(propId);
            // false is passed as the third argument of SetNum.
            host.Port<Clone.Runtime.Lobby.CurrencyTextComponent>("textComponent")?.SetNum(propId, propNum, false);
        }
    }
}
