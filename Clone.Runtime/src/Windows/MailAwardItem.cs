using Clone.Core.App.Numbers;
using Clone.Runtime.Lobby;
using UnityEngine;

namespace Clone.Runtime.Windows
{
    /// <summary>
    /// Port of <c>MailAwardItem.lua</c> — one row under a mail's attachments: a formatted number
    /// and a small prop icon. Used by <see cref="MailDetail"/>, whose <c>awardGO</c> is the
    /// horizontal layout these rows spawn into.
    /// </summary>
    [PortOf("MailAwardItem.lua")]
    [RequireComponent(typeof(LuaHost))]
    public class MailAwardItem : MonoBehaviour
    {
        /// <summary>
        /// Port of <c>MailAwardItem:SetInfo(propId, propNum)</c>: propId 0 is shown through
        /// <see cref="GoldTextComponent.SetNum"/>; any other id is shown as pre-formatted text.
        /// The icon is loaded for every id.
        /// </summary>
        public void SetInfo(int propId, long propNum)
        {
            var host = LuaHost.Of(this);

            var propText = host.Port<GoldTextComponent>("numText");
            if (propText != null)
            {
                // Gold (id 0) uses the gold text's own formatting; other props show two decimals,
                // e.g. 1500 formatted by Number2stringWithDecimal with 2 places.
                if (propId == 0)
                    propText.SetNum(propNum, false);
                else
                    propText.SetText(NumberUtil.Number2stringWithDecimal(propNum, 2));
            }

            // The icon load is independent of whether the number text exists.
            host.Port<UIPropIcon>("itemImage")?.LoadPropIcon(propId);
        }
    }
}
