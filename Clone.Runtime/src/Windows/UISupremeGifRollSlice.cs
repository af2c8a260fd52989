/*
 * Writes a slice's multiplier as an integer followed by a smaller percent sign; for example, 150
 * becomes 150<size=20>%</size>.
 */
using System.Globalization;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

namespace Clone.Runtime.Windows
{
    [PortOf("UISupremeGifRollSlice.lua")]
    [RequireComponent(typeof(LuaHost))]
    public class UISupremeGifRollSlice : MonoBehaviour
    {
        public void SetMultiple(long multiple)
        {
            TMP_Text text = LuaHost.Of(this).Obj<TMP_Text>("txtNumMultiple");
            if (text != null) text.text = multiple.ToString(CultureInfo.InvariantCulture) + "<size=20>%</size>";
        }
    }

}
