using System;
using UnityEngine;
using Clone.Core.Chat.Data;

namespace Clone.Runtime.Windows
{
    /// <summary>Port of Clone.Core.Room.Control.ShareWindowHandle (Logic/Room/Control/ShareWindowHandle.cs).</summary>
    public static class ShareWindowHandle
    {
        /// <summary>Open the win-share card: a UIZeusSlotShareWindow built from a
        /// generated texture. Returns false when the share window is not imported.</summary>
        public static bool ShowShareWindow(Texture2D tex2D, int winType, long goldNum,
                                           Action cb = null, Action onHide = null)
        {
            var ws = WindowSystem.Current;
            if (ws == null || !WindowRegistry.Has("UIZeusSlotShareWindow")) return false;
            // The setup runs once the window is ready; the call itself returns true as soon as the
            // request is made.
            ws.UI.ShowWindow("UIZeusSlotShareWindow", w =>
            {
                // cb runs before the window is checked, so it runs even when the share component
                // is missing.
                cb?.Invoke();
                // With no share component the texture, info and hide callback are not set.
                var sw = (w.View as WindowHost)?.GetComponent<UIZeusSlotShareWindow>();
                if (sw == null) return;
                sw.SetOutTex2D(tex2D);
                sw.SetInfo("zeus_slot_win_share", null, null, null, 0.8f);
                sw.SetChatShareParam(ChatTxtPicShareParams.FromParams("5", (long)winType, goldNum, Lang.Tr));
                sw.SetOnHide(onHide);
            });
            return true;
        }
    }
}
