using Clone.Core.Chat;
using Clone.Core.Chat.Data;
using UnityEngine;

namespace Clone.Runtime.Chat
{
    /// <summary>Ports ChatToggleMgr.lua: the tabs, and which page each one shows.</summary>
    [PortOf("ChatToggleMgr.lua")]
    [RequireComponent(typeof(LuaHost))]
    public class ChatToggleMgr : MonoBehaviour, IClickHandler
    {
        private ChatWindow mChatWindow;

        private ChatToggleBtn mBtnWorld, mBtnStranger, mBtnFriend;
        private ChatWorldPage mWorldPage;
        private ChatPrivatePage mPrivatePage;

        private ChatToggleBtn mCurBtn;
        private ChatPageBase mCurPage;
        private bool mInit, mSubscribed;

        private void EnsureInit()
        {
            if (mInit) return;
            mInit = true;
            var host = LuaHost.Of(this);
            mChatWindow = host.Port<ChatWindow>("chatWindow");
            mBtnWorld = host.Port<ChatToggleBtn>("btnWorld");
            mBtnStranger = host.Port<ChatToggleBtn>("btnStranger");
            mBtnFriend = host.Port<ChatToggleBtn>("btnFriend");
            mWorldPage = host.Port<ChatWorldPage>("worldPage");
            mPrivatePage = host.Port<ChatPrivatePage>("privatePage");
        }

        private void Awake()
        {
            EnsureInit();
        }

        private static ChatContext Ctx => ChatContext.Current;

        private void Start()
        {
            EnsureInit();
            // `AddLuaCB(self._cb_onStartPrivate, self)` — the active listener.
            Ctx.ChatData.onStartPrivate.AddLuaCB(OnStartPrivateChat);
            // Tracked so OnDestroy removes only a listener that was actually added, since Start
            // may never run.
            mSubscribed = true;
        }

        /// <summary>`ChatToggleMgr.OnEnable`: when world chat is off the world tab is hidden.</summary>
        private void OnEnable()
        {
            EnsureInit();
            // the world tab tracks the switch
            mBtnWorld.gameObject.SetActive(Ctx.Host.IsWorldChatOpen);
        }

        private void OnDisable()
        {
            if (mCurPage != null) mCurPage.Hide();
            // Clearing these makes the next OpenPage reselect and reshow from scratch instead of
            // being skipped as already current.
            mCurBtn = null; mCurPage = null;
        }

        private void OnDestroy()
        {
            if (Ctx != null && mSubscribed)
                Ctx.ChatData.onStartPrivate.RemoveLuaCB(OnStartPrivateChat);
        }

        // ─── which page, on open ──────────────────────────────────────────────────────

        /// <summary>`ChatWindow.OpenPage` calls <c>ChatToggleMgr:OpenPage()</c>, which picks the tab
        /// to start on.</summary>
        public void OpenPage()
        {
            EnsureInit();

            // `OpenPage()` keeps whatever private chat was left open: a friend, or a stranger
            // with undelivered messages, so the player comes back to who they were talking to.
            // Only with nothing to keep does it fall back to the world page.
            long id = Ctx.ChatData.GetCurPrivateId();
            int friends = Ctx.RedDots.GetCount("EChatTreeNodeType", "Friend");
            int strangers = Ctx.RedDots.GetCount("EChatTreeNodeType", "Stranger");

            // The rules pick from the current private id, friendship and the two red-dot counts;
            // anything but a private tab falls back to world.
            switch (ChatWindowRules.OpenPageTab(id, uid => Ctx.Friends.GetMgrFriends().IsFriend(uid), friends, strangers))
            {
                case ChatStartTab.Friend: OpenPrivatePage(true); break;
                case ChatStartTab.Stranger: OpenPrivatePage(false); break;
                default:
                    // Private tabs and page are reset explicitly because SwitchBtn/SwitchPage only
                    // touch the previously current one.
                    mBtnStranger.Unselect(); mBtnFriend.Unselect();
                    mPrivatePage.Hide();
                    OnWorldClick();
                    break;
            }
        }

        /// <summary>`OpenPrivatePage` — the friends or the strangers tab, from who was last talked to.</summary>
        private void OpenPrivatePage(bool isFriend)
        {
            mBtnWorld.Unselect();
            mWorldPage.Hide();
            if (isFriend)
            {
                mBtnStranger.Unselect();
                OnFriendClick();
            }
            else
            {
                mBtnFriend.Unselect();
                OnStrangerClick();
            }
        }

        private void OnWorldClick()
        {
            SwitchBtn(mBtnWorld);
            SwitchPage(mWorldPage, true);
        }

        private void OnStrangerClick()
        {
            SwitchBtn(mBtnStranger);
            SetPrivatePage(false);
        }

        private void OnFriendClick()
        {
            SwitchBtn(mBtnFriend);
            SetPrivatePage(true);
        }

        /// <summary>What the player has typed into the field is wiped when the tab changes.</summary>
        private void SwitchBtn(ChatToggleBtn changeBtn)
        {
            if (changeBtn == null || mCurBtn == changeBtn) return;
            mChatWindow.ClearInputContent();
            if (mCurBtn != null) mCurBtn.Unselect();
            changeBtn.Select();
            mCurBtn = changeBtn;
        }

        private void SwitchPage(ChatPageBase page, bool needShow)
        {
            // Reopening the current page is skipped, so needShow only matters on a real change.
            if (page == null || mCurPage == page) return;
            if (mCurPage != null) mCurPage.Hide();
            mCurPage = page;
            page.gameObject.SetActive(true);
            if (needShow) page.Show();
        }

        /// <summary>
        /// Shows the private page for friends or strangers; nothing changes when that tab is already shown.
        /// </summary>
        private void SetPrivatePage(bool bFriend)
        {
            var page = mCurPage as ChatPrivatePage;
            // The private page is one object serving both tabs; it is switched in only if not
            // already the shown page.
            if (!mPrivatePage.IsActive() || page != mPrivatePage)
                { SwitchPage(mPrivatePage, false); page = mCurPage as ChatPrivatePage; }
            else
            {
                if (page.GetIsFriend() == bFriend) return;
                // The other tab may hold the very same user id; its talk should show then.
                Ctx.ChatData.GetPrivateData().ClearCurPrivateId(!bFriend);
            }
            page.SetInfo(bFriend);
            page.Show();
        }

        private void OnStartPrivateChat(bool isFriend)
        {
            // Unity's overloaded null check: the callback can fire after this component is
            // destroyed but before unsubscription.
            if (this == null) return;
            if (isFriend) OnFriendClick(); else OnStrangerClick();
        }

        // ─── hand-wired events ────────────────────────────────────────────────────────
        public void OnButtonClick(string clicked, LuaHost target)
        {
            // Click names must match these method names exactly; unknown names are ignored.
            switch (clicked)
            {
                case nameof(OnWorldClick): OnWorldClick(); break;
                case nameof(OnStrangerClick): OnStrangerClick(); break;
                case nameof(OnFriendClick): OnFriendClick(); break;
            }
        }
    }
}
