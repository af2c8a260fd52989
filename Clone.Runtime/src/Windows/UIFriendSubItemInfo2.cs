/*
 * Fills one friend-list row in one of two modes: a proposal (a recent or suggested player) or a
 * pending friend request. It also keeps a proposal row's online label current. UpdateFromProposal
 * or UpdateFromRequest stores the user id and the mode flags. While the component is enabled, a
 * player-update callback re-reads that user's info and repaints the row.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Clone.Runtime.Windows
{
    // Friend list item showing a proposal / friend request. Updates
    // its online state when the friend coming from the proposal (or a
    // request apply) changes state, so the item reflects reality
    // without waiting for the next list refresh. Port of
    // UIFriendSubItemInfo2.lua.
    [PortOf("UIFriendSubItemInfo2.lua")]
    [RequireComponent(typeof(LuaHost))]
    public class UIFriendSubItemInfo2 : UIFriendSubItemInfo
    {
        /// <summary>
        /// Set by the two Update methods. Only a non-recent proposal row has its online label
        /// refreshed by player updates; request rows keep their apply text.
        /// </summary>
        private bool mIsProposal;
        private bool mIsRecent;
        /// <summary>
        /// Keeps the add/remove pair balanced: the callback is added at most once and removed only
        /// if it was added. If no context exists at enable time, nothing is subscribed.
        /// </summary>
        private bool mSubbed;

        private void Awake()
        {
            SetCanClick(true);
            EnsureInit();
        }

        private void OnEnable()
        {
            var ctx = Ctx;
            if (ctx == null || mSubbed) return;
            mSubbed = true;
            ctx.Players.onUpdateFromInterface.AddLuaCB(OnUpdateFromInterface);
        }

        private void OnDisable()
        {
            var ctx = Ctx;
            if (ctx == null || !mSubbed) return;
            mSubbed = false;
            ctx.Players.onUpdateFromInterface.RemoveLuaCB(OnUpdateFromInterface);
        }

        private void OnUpdateFromInterface(long userId)
        {
            // The this == null test uses Unity's destroyed-object comparison, so a callback that
            // lands after the row is destroyed is dropped. Updates for any other user are filtered
            // out by the stored id.
            if (this == null || userId != mUid) return;

            var info = Ctx?.Players.GetInfo(userId);
            if (info == null) return;

            UpdateBasic(info);
            if (mIsProposal && !mIsRecent)
            {
                var isOnline = info.friend.isOnline;
                // isOnline is nullable, and a missing value is shown as offline.
                UpdateOnlineState(isOnline != null && isOnline == true);
            }
        }

        // Shows a recently played / proposed friend
        public void UpdateFromProposal(Clone.Core.Chat.Data.PlayerBasicInfo data, bool isRecent)
        {
            // A missing user id is stored as 0.
            mUid = data.userId ?? 0;
            mIsProposal = true;
            mIsRecent = isRecent;

            UpdateBasic(data);
            // Recent rows show a fixed label in the online colour instead of the friend's online
            // state.
            if (mIsRecent)
            {
                txtState.color = ClrOnline;
                txtState.text = Lang.Tr("最近一起玩");
            }
            else
            {
                var isOnline = data.friend.isOnline;
                UpdateOnlineState(isOnline != null && isOnline == true);
            }
        }

        // A friend request awaiting accept/deny
        public void UpdateFromRequest(Clone.Core.Chat.Data.PlayerBasicInfo data)
        {
            mUid = data.userId ?? 0;
            mIsProposal = false;

            UpdateBasic(data);
            txtState.color = ClrApply;
            var addContent = data.apply.addContent;
            // An empty or missing apply message falls back to a default prompt.
            if (string.IsNullOrEmpty(addContent))
            {
                addContent = Lang.Tr("请接受好友申请");
            }
            txtState.text = addContent;
        }

        private void UpdateOnlineState(bool isOnline)
        {
            txtState.color = isOnline ? ClrOnline : ClrOffline;
            txtState.text = isOnline ? Lang.Tr("在线") : Lang.Tr("离线");
        }
    }
}
