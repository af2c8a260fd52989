using Clone.Core.App.Notice;
using Clone.Core.Net.Messages;
using System.Collections;
using UnityEngine;

namespace Clone.Runtime.Windows
{
    /// <summary>
    /// The `cmd.PhonecardActivityNoticeDef` handler: record the notice, raise
    /// the event, and open UIActivityNoticeWindow while the activity is in
    /// time and the local show flag allows it.
    /// </summary>
    public static class PhonecardActivityNoticeDefCmd
    {
        public static int Handled { get; private set; }
        /// <summary>Times UIActivityNoticeWindow was actually shown.</summary>
        public static int Opened { get; private set; }

        public static IEnumerator OnDo(PhonecardActivityNoticeDef msg)
        {
            // Counted on every message, whether or not the window ends up shown.
            Handled++;
            GameTaskWindowData.OnRecvPhonecardActivityNotice(msg);
            GameTaskWindowData.RaisePhoneCardActivityNotice(msg);

            // Both the activity time state and the local show flag must allow it; otherwise the
            // notice is only recorded and raised.
            if (ActivityNoticeRules.IsInTime((int)msg.cState) &&
                UIActivityNoticeWindow.GetShowDoublePhone())
            {
                var ws = WindowSystem.Current;
                // A missing window system or unregistered window ends the handler without counting
                // an open.
                if (ws == null || !WindowRegistry.Has("UIActivityNoticeWindow"))
                {
                    Debug.LogWarning("[Clone notice] 059 " +
                        "UIActivityNoticeWindow is not in the registry (run import_all)");
                    yield break;
                }
                var host = ws.Show("UIActivityNoticeWindow");
                // Counted once Show is called, even if the returned host has no
                // UIActivityNoticeWindow component.
                Opened++;
                var win = host != null ? host.GetComponent<UIActivityNoticeWindow>() : null;
                if (win != null)
                    yield return win.YieldShow();
            }
        }
    }
}
