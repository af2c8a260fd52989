/*
 * Drives the lobby activity panel's entry buttons. Start hides the entries that control params
 * decide and sets the others from session and config switches. It then runs the control-param and
 * invite bind-state handlers once and subscribes them, so later changes re-run the same visibility
 * checks until OnDestroy unsubscribes. Every visibility change goes through Set, which toggles a
 * host child by name. Clicks arrive as handler-name strings. Each click either asks
 * WindowLaunchers for a named window, with a not-in-clone toast as fallback, or shows the toast
 * directly.
 */
using Clone.Core.App.Activity;
using Clone.Core.App.Invite;
using Clone.Runtime.Windows;
using UnityEngine;
using UnityEngine.UI;

namespace Clone.Runtime.Lobby
{
    /// Port of UIActivityWindow.lua: the lobby activity panel. The prefab is a
    /// LuaHost button sheet whose entries are shown or hidden by the session and
    /// control-param switches; the entries refresh whenever the control params or
    /// the invite bind state change.
    ///
    /// Each button either opens its window through WindowLaunchers or shows a
    /// not-in-clone toast.
    [PortOf("UIActivityWindow.lua")]
    [RequireComponent(typeof(LuaHost))]
    public class UIActivityWindow : MonoBehaviour, IWindowEvents, IClickHandler
    {
        const bool IsWindowsOrMobile = true; // lua constant: always true in the app

        LuaHost mHost;

        /// <summary>
        /// Kept from subscription time so OnDestroy removes the handler from the same invite
        /// instance. It stays null if the component is destroyed before Start.
        /// </summary>
        DataCenterInvite mInvite;

        void Awake()
        {
            mHost = GetComponent<LuaHost>();
        }

        /// <summary>
        /// A name the host returns no object for is skipped, so a prefab without that entry still
        /// works. Repeated calls for one name leave the last value.
        /// </summary>
        void Set(string param, bool on)
        {
            GameObject go = mHost.Go(param);
            if (go != null) go.SetActive(on);
        }

        // ---- Show handlers and event subscriptions ---------------------------

        void Start()
        {
            SessionInfo s = CloneApp.Session;

            // entries lit later by the control params start hidden
            Set("redeemObj", false);
            Set("friendInviteObj", false);
            Set("bindPresentObj", false);
            Set("goldGiveObj", false);
            Set("ramadanObj", false);
            Set("worldCupObj", false);

            Set("firstGiftObj", false);
            // The WhatsApp entry is set only here; the control-param handler never revisits it.
            Set("whatsAppObj", GuidePopData.WhatsAppIsOpen);
            Set("partnerApplyObj", s != null && s.OpenPartnerApply);
            Set("contactsAwardObj", s != null && s.OpenContactsAward);
            ControlPrivateCustomService();
            SetTexasCustomerService();
            // Calling OnControlParamChange and OnBindStateChange before subscribing gives the
            // entries hidden above their real state within this same Start. Without that, they
            // would stay hidden until the first change event.
            SubControlEventChange(true);
            Set("uploadInternetCafeGPSObj", UIUploadInternetCafeGPSWindow.OpenerVisible());
            Set("supremeGiftObj", s != null && s.OpenSupremeGift);
            // Swaps the gold-give icon for the lobby art's icon_dh sprite on the first Image under
            // the entry, inactive children included. Nothing changes when the lobby boot, the
            // entry, the Image or the sprite is missing.
            var gpart = mHost.Go("goldGiveObj");
            var img = gpart != null ? gpart.GetComponentInChildren<Image>(true) : null;
            var sprite = LobbyBoot.Current != null ? LobbyBoot.Current.art.Sprite("icon_dh") : null;
            if (img != null && sprite != null) img.sprite = sprite;
        }

        void SetTexasCustomerService()
        {
            // the texas customer-service button stays hidden; the contactUsObj
            // shows when the login reply carries a ContactUsUrl
            Set("texasCustomerServiceObj", false);
            SessionInfo s = CloneApp.Session;
            // A null or empty ContactUsUrl, or no session, hides the contact entry.
            Set("contactUsObj", s != null && !string.IsNullOrEmpty(s.ContactUsUrl));
        }

        void SubControlEventChange(bool isAdd)
        {
            if (isAdd)
            {
                mInvite = InviteCenter.Get();
                OnControlParamChange();
                OnBindStateChange(mInvite.CanBindInvite());
                ControlParamState.Changed += OnControlParamChange;
                // The subscription follows the initial calls, so the current values are applied
                // even if no change event ever fires.
                mInvite.OnBindStateChange += OnBindStateChange;
            }
            else
            {
                ControlParamState.Changed -= OnControlParamChange;
                // The null check covers a destroy that happens before Start ran and fetched the
                // invite center.
                if (mInvite != null) mInvite.OnBindStateChange -= OnBindStateChange;
            }
        }

        void OnDestroy()
        {
            SubControlEventChange(false);
        }

        void OnBindStateChange(bool canBind)
        {
            // Unity's overloaded equality reports a destroyed component as null, so an event
            // arriving after destruction changes nothing.
            if (this == null) return; // destroyed
            Set("bindPresentObj", canBind);
        }

        void OnControlParamChange()
        {
            if (this == null) return; // destroyed
            SessionInfo s = CloneApp.Session;
            Set("redeemObj", DataCenterRedeem.IsShowPhoneRedeem);
            Set("goldGiveObj", s != null && s.OpenGoldGive);
            Set("firstGiftObj", UIFirstGiftWindow.PreCondition());
            // The invite center is fetched again on each call rather than read from mInvite.
            Set("friendInviteObj", InviteCenter.Get().IsOpenInvite());
            Set("contactsAwardObj", s != null && s.OpenContactsAward);
            Set("supremeGiftObj", s != null && s.OpenSupremeGift);
            Set("uploadInternetCafeGPSObj", UIUploadInternetCafeGPSWindow.OpenerVisible());
            ControlPrivateCustomService();
        }

        void ControlPrivateCustomService()
        {
            Set("privateCustomerServiceObj",
                UIPrivateCustomerServiceWindow.OpenerVisible());
        }

        // ---- IWindowEvents -------------------------------------------------

        public void BeforeShow() { }
        public void OnShow() { }
        public void BeforeHide() { }
        public void OnHide() { }

        // ---- button dispatch (lua OnNotify_Button) --------------------------

        public void OnButtonClick(string clicked, LuaHost target)
        {
            // Most cases return. A break leaves the switch and ends the method, which is how a
            // first-gift window that opened directly skips the toast.
            switch (clicked)
            {
                case "OnContactUsObj":
                    Toast.NotInCloneYet("contact us (mock URL, never opened)");
                    return;
                case "OnfirstGift":
                    // When ShowDirect reports false, the toast below runs instead.
                    if (UIFirstGiftWindow.ShowDirect()) break;
                    Toast.NotInCloneYet("092 UIFirstGiftWindow (purchase disabled, D4)");
                    return;
                case "OnFriendInvite":
                    Open("UIInviteWindow", "111 UIInviteWindow");
                    return;
                case "OnBindPresent":
                    Open("UIBindPresentWindow", "076 UIBindPresentWindow");
                    return;
                case "OnContactsAward":
                    Open("UIContactsAwardWindow", "085 UIContactsAwardWindow");
                    return;
                case "OnGoldGive":
                    Open("UIGoldGiveWindow", "107 UIGoldGiveWindow");
                    return;
                case "OnRedeem":
                    Open("UIRedeemWindow", "128 UIRedeemWindow");
                    return;
                case "OnWhatsApp":
                    Open("UIGuideWhatsAppWindow", "110 UIGuideWhatsAppWindow");
                    return;
                case "OnPrivateCustomerService":
                    Open("UIPrivateCustomerServiceWindow", "121 UIPrivateCustomerServiceWindow");
                    return;
                case "OnTexasCustomerService":
                    Open("UITexasCustomerServiceWindow", "UITexasCustomerServiceWindow");
                    return;
                case "OnUploadInternetCafeGPS":
                    Open("UIUploadInternetCafeGPSWindow", "149 UIUploadInternetCafeGPSWindow");
                    return;
                case "OnSupremeGift":
                    Open("UISupremeGiftWindow", "143 UISupremeGiftWindow");
                    return;
                case "OnPartnerApply":
                    Toast.NotInCloneYet("partner apply (opens a web page, never opened)");
                    return;
                case "OnRamadan":
                    Toast.NotInCloneYet("Ramadan activity (a game, not in the clone)");
                    return;
                case "OnWorldCup":
                    Toast.NotInCloneYet("world cup (a game, not in the clone)");
                    return;
                default:
                    // Any unmatched handler name is shown as-is in the toast.
                    Toast.NotInCloneYet(clicked);
                    break;
            }
        }

        /// <summary>
        /// Shows the named window, or a not-in-clone toast when no launcher takes it.
        /// </summary>
        static void Open(string windowName, string label)
        {
            // A false result means no launcher took the name, so the label is shown as the
            // not-in-clone toast.
            if (!WindowLaunchers.Show(windowName))
            {
                Toast.NotInCloneYet(label);
            }
        }
    }
}
