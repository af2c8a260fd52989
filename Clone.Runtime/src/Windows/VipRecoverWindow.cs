/*
 * Shows the pending VIP gold top-up amount, a tip with the account's VIP level, and the fixed cap,
 * then resets the pending amount on hide. The formatted strings are kept in the Last* properties
 * as well as written to the text nodes, and missing nodes are skipped.
 */
using Clone.Core.App.Numbers;
using Clone.Runtime.Lobby;
using RTLTMPro;
using UnityEngine;

namespace Clone.Runtime.Windows
{
    /// <summary>
    /// VIP gold top-up popup.
    /// </summary>
    [PortOf("VipRecoverWindow.lua")]
    [RequireComponent(typeof(LuaHost))]
    public class VipRecoverWindow : MonoBehaviour, IWindowEvents, IClickHandler
    {
        public const string WindowName = "VipRecoverWindow";

        /// <summary>Top-up cap, raw gold.</summary>
        public const long MaxRecoverJQRaw = 20_0000L;

        /// <summary>Gold text after OnShow. Null before show.</summary>
        public string LastJQText { get; private set; }
        /// <summary>Tips text with the VIP level resolved.</summary>
        public string LastTipsText { get; private set; }
        /// <summary>Fixed top-up cap text.</summary>
        public string LastMaxTipsText { get; private set; }

        public void BeforeShow() { }

        public void OnShow()
        {
            var host = LuaHost.Of(this);
            // Without a session, the scale passed to the formatters is 1.
            long scale = CloneApp.Session != null ? CloneApp.Session.GoldScale : 1L;
            long raw = GuidePopData.VipRecoverJQ;
            LastJQText = NumberUtil.Num2Comma_SpriteStr_Gold(NumberUtil.GetDisplayJQ(raw, scale));
            LastTipsText = Lang.Tr("vip金币补足文案", PlayVipData.PlayVipLevelOfAccount);
            // MaxRecoverJQRaw, 20_0000 or 200000 raw gold, is formatted with the same scale as the
            // amount.
            LastMaxTipsText = Lang.Tr("提升VIP奖励最高{1}", NumberUtil.Num2Comma_SpriteStr_DisplayGold(MaxRecoverJQRaw, true, scale));
            Set(host.Obj<RTLTextMeshPro>("txtJQ"), LastJQText);
            Set(host.Obj<RTLTextMeshPro>("tips"), LastTipsText);
            Set(host.Obj<RTLTextMeshPro>("maxJQTips"), LastMaxTipsText);
        }

        private static void Set(RTLTextMeshPro t, string text)
        {
            if (t != null)
            {
                t.text = text;
            }
        }

        public void BeforeHide() { }

        public void OnHide()
        {
            // Zeroing the pending amount means it is shown once: the next OnShow reads 0 unless
            // SetVipRecoverJQ is called again.
            GuidePopData.SetVipRecoverJQ(0);
        }

        public void OnButtonClick(string clicked, LuaHost target)
        {
            if (clicked == "BtnConfirm")
            {
                // Only BtnConfirm closes the window; any other button shows the toast.
                GetComponent<WindowHost>()?.Hide();
                return;
            }
            Toast.NotInCloneYet(clicked);
        }
    }
}
