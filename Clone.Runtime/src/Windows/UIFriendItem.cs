using Clone.Core.Chat;
using Clone.Core.Chat.Data;
using UnityEngine;

namespace Clone.Runtime.Windows
{
    /// <summary>
    /// Port of <c>UIFriendItem.lua</c>: one row of the friend list. The row fills its info
    /// sub-item and shows either the friend operations or the invite operations, depending
    /// on the list's use type (1 = friends, 2 and 3 = strangers).
    /// </summary>
    [PortOf("UIFriendItem.lua")]
    [RequireComponent(typeof(LuaHost))]
    public class UIFriendItem : MonoBehaviour
    {
        private LuaHost mHost;
        private UIFriendSubItemInfo1 info1;
        private UIFriendSubItemOpFriend opFriend;
        private UIFriendSubItemOpInvite opInvite;
        private long mUid;

        // The row's user id.
        public long Uid => mUid;

        private void EnsureInit()
        {
            if (mHost != null) return;
            mHost = LuaHost.Of(this);
            info1 = mHost.Port<UIFriendSubItemInfo1>("info1");
            opFriend = mHost.Port<UIFriendSubItemOpFriend>("opFriend");
            opInvite = mHost.Port<UIFriendSubItemOpInvite>("opInvite");
        }

        // Fills the row from the player's basic info.
        public void UpdateFromModel(PlayerBasicInfo bInfo)
        {
            EnsureInit();
            // A missing userId becomes 0.
            mUid = bInfo.userId ?? 0;
            // Without a chat context the row is treated as a friend row (use type 1).
            int useType = ChatContext.Current != null ? ChatContext.Current.Friends.useType : 1;
            bool isFriend = useType == 1;
            // For any other use type both operation sub-items are hidden.
            bool isStranger = useType == 2 || useType == 3;

            info1?.UpdateFromBasicFriendInfo(bInfo);
            // Only friend rows let the info sub-item be clicked.
            info1?.SetCanClick(isFriend);
            if (opFriend != null) opFriend.gameObject.SetActive(isFriend);
            if (opInvite != null) opInvite.gameObject.SetActive(isStranger);
            // SetInfo goes only to the visible sub-item, and the hidden one keeps whatever it was
            // last given.
            if (isStranger) opInvite?.SetInfo(mUid, useType);
            if (isFriend) opFriend?.SetInfo(bInfo);
        }
    }
}
