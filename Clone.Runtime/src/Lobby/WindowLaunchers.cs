using UnityEngine;
using Clone.Core.Chat;
using Clone.Runtime.Windows;

namespace Clone.Runtime.Lobby {
    /// <summary>
    /// Port of the UFO-toolbar window-switch calls (UISceneLobby.OnClickBtnMail/.../OnClickBtnRank and the zero-arg sub-page windows):
    /// show a registered game window. Windows that are not registered degrade to a
    /// "not in Clone yet" toast (also the fallback when no WindowSystem scene is running, so the panels stay usable from
    /// the standalone lobby scene).
    /// </summary>
    public static class WindowLaunchers {
        /// <summary>
        /// Returns false without showing anything when no window system is running or the name is
        /// unregistered, so callers can fall back to a toast.
        /// </summary>
        public static bool Show(string windowName) {
            var ws = WindowSystem.Current;
            if (ws == null || !WindowRegistry.Has(windowName)) return false;
            ws.Show(windowName);
            return true;
        }

        public static void Mail() {    // UISceneLobby.OnClickBtnMail -> UIMailWindow.ShowWindow
            // Registration is checked here, but the open goes through MailWindowData rather than
            // the window system.
            if (WindowRegistry.Has("MailWindow")) { MailWindowData.ShowWindow(); return; }
            Toast.NotInCloneYet("051 MailWindow");
        }
        public static void Rank() {    // UISceneLobby.OnClickBtnRank (gold tab)
            // The session flag selects the private rank window; without a session the regular rank
            // window is used.
            if (CloneApp.Session != null && CloneApp.Session.OpenNewGameJQRank) { UIPrivateRankWindow.ShowGold(); return; }
            UIRankWindow.ShowGold();
        }
        /// <summary>UISceneLobby.OnClickBtnUser -> ShowPreWindow(UIFriendWindow.ShowPrecondition, ShowWindow).</summary>
        public static void Friends() {
            // A false precondition ends the call silently, with no toast.
            if (!UIFriendWindow.ShowPrecondition()) return;
            var ctx = ChatContext.Current;
            // The chat context's friends flow is preferred; the plain window show is the fallback
            // when no chat context exists.
            if (ctx != null && WindowRegistry.Has("UIFriendWindow")) { ctx.Friends.ShowMainWindow(); return; }
            if (!Show("UIFriendWindow")) Toast.NotInCloneYet("100 UIFriendWindow");
        }
        /// <summary>UISceneLobby.OnClickBtnSafe -> UIBankWindowMain.ShowWindow.</summary>
        public static void Bank() {
            if (!Show("BankWindow")) Toast.NotInCloneYet("014 BankWindow");
        }
        /// <summary>UISceneLobby.OnClickBtnHome (UFO house) → UIPlayVipWindow.</summary>
        public static void Vip() {
            if (!Show("UIPlayVipWindow")) Toast.NotInCloneYet("120 UIPlayVipWindow");
        }
        /// <summary>UISlotWinRankWindow.AsyncShow -> ShowWindow.</summary>
        public static void SlotRank() {
            if (!Show("UISlotWinRankWindow")) Toast.NotInCloneYet("140 UISlotWinRankWindow");
        }
        /// <summary>UISceneLobby.OnClickBtnShop -> ShopWindow (purchases disabled, still shown).</summary>
        public static void Shop() {
            if (!Show("ShopWindow")) Toast.NotInCloneYet("056 ShopWindow (purchases disabled, D4)");
        }
    }
}
