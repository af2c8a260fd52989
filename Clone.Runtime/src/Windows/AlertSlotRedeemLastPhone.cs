using Clone.Core.App.Windows;
using TMPro;
using UnityEngine;

namespace Clone.Runtime.Windows
{
    /// <summary>
    /// AlertSlotRedeemLastPhone.lua (SetInfo) -- the prompt that shows the
    /// phone number the player last used.
    /// </summary>
    [PortOf("AlertSlotRedeemLastPhone.lua")]
    [RequireComponent(typeof(LuaHost))]
    public class AlertSlotRedeemLastPhone : MonoBehaviour
    {
        /// <summary>
        /// SetInfo: the phone number shown in the prompt.
        /// </summary>
        public void SetInfo(string num)
        {
            TMP_Text t = LuaHost.Of(this).Obj<TMP_Text>("txtPhone");
            if (t != null)
            {
                t.text = num;
            }
        }
    }
}
