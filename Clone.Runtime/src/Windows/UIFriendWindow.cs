/*
 * Runs the friend panel: five page toggles and a friend-count label of the form count/limit.
 * OnShow selects the friends page and opens every toggle with its red dot enabled, then closes the
 * presents page and turns its red dot off. While enabled, the window listens to the friends
 * manager's change event to redraw the count. On disable it hides the rule window, removes the
 * listener and sets the manager's needRequestInit flag.
 */
using UnityEngine;
using TMPro;

namespace Clone.Runtime.Windows
{
    // Friend domain frame: five toggle pages (friends, presents, add
    // friends, requests, blacklist) and the friend counter. Port of
    // UIFriendWindow.lua. The rule button opens the friend rule
    // window when it is registered, else falls back to a toast.
    [PortOf("UIFriendWindow.lua")]
    [RequireComponent(typeof(LuaHost))]
    public class UIFriendWindow : MonoBehaviour, IWindowEvents, IClickHandler
    {
        /// <summary>
        /// Fallback friend limit, used when no VIP config is available.
        /// </summary>
        public const int MaxFriendNum = 240;

        private LuaHost mHost;
        private UIToggleFriend mToggleFriend, mTogglePresents, mToggleAddFriends, mToggleRequests, mToggleBans;
        private GameObject mTip;
        private TMP_Text mTxtFriendNum;
        /// <summary>
        /// Set before the lookups, so EnsureInit runs them at most once.
        /// </summary>
        private bool mInit;
        /// <summary>
        /// The context the listener was added to. Removal uses it even if the current context has
        /// changed.
        /// </summary>
        private Clone.Core.Chat.ChatContext mSubbed;

        private void EnsureInit()
        {
            if (mInit) return;
            mInit = true;
            mHost = LuaHost.Of(this);
            mToggleFriend = mHost.Port<UIToggleFriend>("toggleFriend");
            mTogglePresents = mHost.Port<UIToggleFriend>("togglePresents");
            mToggleAddFriends = mHost.Port<UIToggleFriend>("toggleAddFriends");
            mToggleRequests = mHost.Port<UIToggleFriend>("toggleRequests");
            mToggleBans = mHost.Port<UIToggleFriend>("toggleBans");
            mTip = mHost.Go("tip");
            mTxtFriendNum = mHost.Obj<TMP_Text>("txtFriendNum");
        }

        private void Awake()
        {
            EnsureInit();
        }

        public static bool ShowPrecondition()
        {
            // Leaves the decision to the shared window rules, passing whether the session's
            // private domain is open (false when there is no session).
            return Clone.Core.Chat.Data.ChatWindowRules.MayShow("UIFriendWindow", CloneApp.Session != null && CloneApp.Session.OpenPrivateDomain);
        }

        private void OnEnable()
        {
            EnsureInit();
            mTip.SetActive(false);
            RefreshFriendCount();
            var ctx = Clone.Core.Chat.ChatContext.Current;
            if (ctx != null && mSubbed == null)
            {
                mSubbed = ctx;
                ctx.Friends.GetMgrFriends().onFriendChanged.AddLuaCB(OnFriendChanged);
            }
        }

        private void OnDisable()
        {
            // Leaving the friend page tears its rule page down too.
            var windows = WindowSystem.Current;
            if (windows != null)
            {
                windows.UI.HideWindow("UIFriendRuleWindow");
            }

            // The friends manager is only reachable through the stored context, so with no
            // subscription nothing more is done.
            if (mSubbed == null) return;
            var mgr = mSubbed.Friends.GetMgrFriends();
            mgr.needRequestInit = true;
            mgr.onFriendChanged.RemoveLuaCB(OnFriendChanged);
            mSubbed = null;
        }

        private void OnFriendChanged(long userId, bool isFriend)
        {
            // Ignores events after the window is destroyed. The changed user and flag are not
            // used; the whole count is recomputed.
            if (this == null) return;
            RefreshFriendCount();
        }

        private void RefreshFriendCount()
        {
            var ctx = Clone.Core.Chat.ChatContext.Current;
            var count = ctx != null ? ctx.Friends.GetMgrFriends().GetFriendCount() : 0;
            var vipConfig = ctx != null ? ctx.Friends.GetConfig().GetVipConfig() : null;
            // For example, 37 friends with a VIP limit of 300 shows 37/300. With no chat context
            // the label reads 0/240.
            var limit = vipConfig != null ? vipConfig.maxFriendNum : MaxFriendNum;
            mTxtFriendNum.text = string.Format("{0}/{1}", count, limit);
        }

        public void BeforeShow() { }

        public void OnShow()
        {
            EnsureInit();
            mToggleFriend.Select();
            mTogglePresents.Open();
            mToggleAddFriends.Open();
            mToggleRequests.Open();
            mToggleBans.Open();
            // Red dots are turned on for all five toggles first. The presents toggle is then
            // closed and its red dot turned off, which leaves four enabled.
            var all = new UIToggleFriend[] { mToggleFriend, mTogglePresents, mToggleAddFriends, mToggleRequests, mToggleBans };
            for (var i = 0; i < all.Length; i++)
            {
                all[i].SetRedDotValid(true);
            }
            mTogglePresents.Close();
            mTogglePresents.SetRedDotValid(false);
        }

        public void BeforeHide() { }
        public void OnHide() { }

        public void OnButtonClick(string clicked, LuaHost target)
        {
            if (clicked == "BtnRule")
            {
                // Shows the rule window only when it is registered. Otherwise a notice appears
                // outside live builds, and nothing happens in live builds.
                if (WindowRegistry.Has("UIFriendRuleWindow"))
                {
                    WindowSystem.Current.Show("UIFriendRuleWindow");
                }
                else if (!CloneApp.IsLive)
                {
                    Toast.NotInCloneYet("098 UIFriendRuleWindow");
                }
                return;
            }
            // Other button names have no action here.
            if (!CloneApp.IsLive) Toast.NotInCloneYet(clicked);
        }
    }
}
