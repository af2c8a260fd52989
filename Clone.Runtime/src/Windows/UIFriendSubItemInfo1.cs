/*
 * Info block for a friends-list row. UpdateFromBasicFriendInfo sets the uid, then fills the basics
 * and the online label. While enabled, the block listens for friend online changes and player-info
 * updates, and acts only on events for its own uid.
 */
using Clone.Core.Chat;
using Clone.Core.Chat.Data;
using TMPro;
using UnityEngine;

namespace Clone.Runtime.Windows
{
    /// <summary>Friends list player-info item. Shows nickname / rank / VIP / gender / online state,
    /// and follows online/offline and player-info updates while enabled.</summary>
    /// <port_of>UIFriendSubItemInfo1.lua</port_of>
    [PortOf("UIFriendSubItemInfo1.lua")]
    [RequireComponent(typeof(LuaHost))]
    public class UIFriendSubItemInfo1 : UIFriendSubItemInfo
    {
        /// <summary>
        /// Tracks whether the callbacks are registered, so repeated enable or disable calls add or
        /// remove them only once.
        /// </summary>
        private bool mSubbed;

        private void Awake()
        {
            SetCanClick(true);
            EnsureInit();
        }

        private void OnEnable() => SubEvents(true);

        private void OnDisable() => SubEvents(false);

        private void SubEvents(bool sub)
        {
            var ctx = Ctx;
            // With no context nothing is registered and the flag stays unchanged.
            if (ctx == null || sub == mSubbed) return;
            mSubbed = sub;
            if (sub)
            {
                ctx.Friends.GetMgrFriends().onFriendOnOffline.AddLuaCB(OnOnOffline);
                ctx.Players.onUpdateFromInterface.AddLuaCB(OnUpdateFromInterface);
            }
            else
            {
                ctx.Friends.GetMgrFriends().onFriendOnOffline.RemoveLuaCB(OnOnOffline);
                ctx.Players.onUpdateFromInterface.RemoveLuaCB(OnUpdateFromInterface);
            }
        }

        public void UpdateFromBasicFriendInfo(PlayerBasicInfo info)
        {
            mUid = info.userId ?? 0;
            UpdateBasic(info);
            var friend = info.friend;
            // A null isOnline counts as offline.
            SetOnOfflineView(friend.isOnline == true);
        }

        private void OnUpdateFromInterface(long userId)
        {
            if (this == null || userId != mUid) return;                // Lua: IsDestroyed + uid match
            // If the player's info is not found, UpdateBasic receives null and changes nothing.
            UpdateBasic(Ctx?.Players.GetInfo(userId));
        }

        private void OnOnOffline(long id)
        {
            if (this == null || id != mUid) return;
            var info = Ctx?.Players.GetInfo(id);
            if (info != null) SetOnOfflineView(info.friend.isOnline == true);
        }

        private void SetOnOfflineView(bool isOnline)
        {
            EnsureInit();
            if (txtState == null) return;
            txtState.text = Lang.Tr(isOnline ? "在线" : "离线");
            // Text and colour change together, using ClrOnline or ClrOffline.
            txtState.color = isOnline ? ClrOnline : ClrOffline;
        }
    }
}
