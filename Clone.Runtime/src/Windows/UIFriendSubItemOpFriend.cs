/*
 * Drives the action buttons on a friend row: the present image pair, the unread-message red dot,
 * the gold-give button and a private-chat shortcut. SetInfo stores the friend's id and sets the
 * first views from player data. While enabled, the row listens to the friends manager's
 * present-availability event and the private-chat red-dot event, and each callback checks the
 * stored id before updating. Button clicks are routed by name in OnButtonClick.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Clone.Runtime.Windows
{
    // Friend list item op buttons for an actual friend: send a
    // present (or grey the button out when one was sent already
    // today), open private chat, send gold. Port of
    // UIFriendSubItemOpFriend.lua.
    [PortOf("UIFriendSubItemOpFriend.lua")]
    [RequireComponent(typeof(LuaHost))]
    public class UIFriendSubItemOpFriend : MonoBehaviour, IClickHandler
    {
        private const bool OpenFriendGift = false;

        private LuaHost mHost;
        private Image imgPresent, imgDisabledPresent;
        private GameObject goRedDot, goBtnGoldGive, presentGO;
        private long mUid;
        /// <summary>
        /// Holds the context the callbacks were added to, so OnDisable removes them from that same
        /// context even if ChatContext.Current has changed since. Null means not subscribed.
        /// </summary>
        private Clone.Core.Chat.ChatContext mSubbed;

        private void EnsureInit()
        {
            // mHost doubles as the initialized flag, so the lookups run once, on whichever of
            // OnEnable or SetInfo comes first.
            if (mHost != null) return;
            mHost = LuaHost.Of(this);
            imgPresent = mHost.Obj<Image>("imgPresent");
            imgDisabledPresent = mHost.Obj<Image>("imgDisabledPresent");
            goRedDot = mHost.Go("goRedDot");
            goBtnGoldGive = mHost.Go("goBtnGoldGive");
            presentGO = mHost.Go("presentGO");
        }

        private void OnEnable()
        {
            EnsureInit();
            var ctx = Clone.Core.Chat.ChatContext.Current;
            if (ctx != null && mSubbed == null)
            {
                mSubbed = ctx;
                ctx.Friends.GetMgrFriends().onFriendCanGivePresent.AddLuaCB(OnCanGivePresent);
                ctx.ChatData.GetPrivateData().onRedDotChangeEvent.AddLuaCB(OnRedDotChange);
            }
            // Runs on every enable, so the gold-give button follows the session flag each time the
            // row is shown.
            OnControlParamChange();
        }

        private void OnDisable()
        {
            if (mSubbed == null) return;
            mSubbed.Friends.GetMgrFriends().onFriendCanGivePresent.RemoveLuaCB(OnCanGivePresent);
            mSubbed.ChatData.GetPrivateData().onRedDotChangeEvent.RemoveLuaCB(OnRedDotChange);
            mSubbed = null;
        }

        public void SetInfo(Clone.Core.Chat.Data.PlayerBasicInfo info)
        {
            EnsureInit();
            mUid = info.userId ?? 0;
            // The present container is hidden on every SetInfo call.
            if (presentGO != null) presentGO.SetActive(false);
            var canGift = info.friend.canGiveGift;
            // A null canGiveGift counts as unable, which shows the greyed present image.
            SetCanGiveGiftView(canGift != null && canGift == true);
            SetUnreadRedDot(info.chatInfo.hasUnread);
        }

        private void OnRedDotChange(long id, bool has)
        {
            if (this == null) return;
            // An id of 0 applies the change to every row, whatever its friend.
            if (id == 0 || id == mUid)
            {
                SetUnreadRedDot(has);
            }
        }

        private void OnCanGivePresent(long id, bool isCanGive)
        {
            if (this == null || id != mUid) return;
            SetCanGiveGiftView(isCanGive);
        }

        private void SetUnreadRedDot(bool has)
        {
            if (goRedDot != null) goRedDot.SetActive(has);
        }

        private void SetCanGiveGiftView(bool isCanGive)
        {
            // Exactly one of the two images is visible: the normal one when a present can be sent,
            // the disabled one otherwise.
            if (imgDisabledPresent != null) imgDisabledPresent.gameObject.SetActive(!isCanGive);
            if (imgPresent != null) imgPresent.gameObject.SetActive(isCanGive);
        }

        private void OnControlParamChange()
        {
            // The button is hidden when there is no session.
            if (goBtnGoldGive != null) goBtnGoldGive.SetActive(CloneApp.Session != null && CloneApp.Session.OpenGoldGive);
        }

        public void OnButtonClick(string clicked, LuaHost target)
        {
            switch (clicked)
            {
                case "BtnPresent":
                    Clone.Core.Chat.Data.FriendMsgLayer.SendGivePresent(mUid);
                    break;
                case "BtnDisabledPresent":
                    {
                        var ctx = Clone.Core.Chat.ChatContext.Current;
                        // With no chat context the click does nothing.
                        if (ctx == null) return;
                        ctx.Friends.ShowTransTips("今天已经给该好友送过好友礼物了，请明天再来", false);
                        break;
                    }
                case "BtnMessage":
                    {
                        var ctx = Clone.Core.Chat.ChatContext.Current;
                        if (ctx == null) return;
                        ctx.ChatData.GetPrivateData().StartPrivateChat(mUid);
                        break;
                    }
                case "BtnGoldGive":
                    // Id 0 means no friend has been set, so the gold-give window is not opened.
                    if (mUid == 0) return;
                    UIGoldGiveWindow.Show(mUid);
                    break;
                default:
                    // Unknown button names show a notice only when CloneApp.IsLive is false.
                    if (!CloneApp.IsLive) Toast.NotInCloneYet(clicked);
                    break;
            }
        }
    }
}
