/*
 * Displays a phone-card amount through the shared currency base class. A long, or a double without
 * the phone-card flag, goes to SetDisplay with the roll flag; with the flag, the double is
 * formatted by Number2stringWithDecimal, followed by a phoneCard sprite tag, and set as text.
 */
using Clone.Core.App;
using Clone.Core.App.Backend;
using Clone.Core.App.Lobby;
using Clone.Core.App.Numbers;
using Clone.Core.App.RedDots;
using RTLTMPro;
using UnityEngine;

namespace Clone.Runtime.Lobby
{
    [PortOf("PhoneTextComponent.lua")]
    [RequireComponent(typeof(LuaHost))]
    public class PhoneTextComponent : CurrencyComponentBase
    {
        public void SetNum(long num, bool needRoll) => SetDisplay(num, needRoll);

        public void SetNum(double num, bool needRoll, bool isAddPhoneCard)
        {
            if (!isAddPhoneCard)
            {
                SetDisplay(num, needRoll);
                return;
            }
            // needRoll is not used in this branch; the text is set directly.
            SetText(NumberUtil.Number2stringWithDecimal(num) + "<sprite name=\"phoneCard\">");
        }
    }
}
