/*
 * List row for one incoming friend request. UpdateFromModel records the requester's id and hands
 * the data to the embedded info sub-item. The Reject and Accept buttons then send the matching
 * friend operation for that stored id.
 */
using Clone.Core.Chat.Messages;
using Clone.Core.Chat.Data;
using Clone.Runtime.Lobby;
using UnityEngine;

namespace Clone.Runtime.Windows
{
    /// <summary>Friend request list element.</summary>
    /// <port_of>UIFriendItemRequest.lua</port_of>
    [PortOf("UIFriendItemRequest.lua")]
    [RequireComponent(typeof(LuaHost))]
    public class UIFriendItemRequest : MonoBehaviour, IClickHandler
    {
        private LuaHost mHost;
        private UIFriendSubItemInfo2 info;
        private long mUid;

        public long Uid => mUid;

        /// <summary>
        /// Resolves the host and the info sub-item once; a non-null mHost marks this as done, so
        /// later calls return at once.
        /// </summary>
        private void EnsureInit()
        {
            if (mHost != null) return;
            mHost = LuaHost.Of(this);
            info = mHost.Port<UIFriendSubItemInfo2>("info");
        }

        /// <summary>Lua SetInfo.</summary>
        public void UpdateFromModel(PlayerBasicInfo data)
        {
            EnsureInit();
            // A missing userId becomes 0, and a button clicked before any update also sends 0.
            mUid = data.userId ?? 0;
            // Stays silent when the host has no "info" sub-item.
            info?.UpdateFromRequest(data);
        }

        // --------- event handlers ----------------------------------------

        public void OnButtonClick(string clicked, LuaHost target)
        {
            switch (clicked)
            {
                case "BtnReject":
                {
                    FriendMsgLayer.SendFriendOp(Chat_EFriendOperationMsgType.Refuse, mUid);
                    break;
                }
                case "BtnAccept":
                {
                    FriendMsgLayer.SendFriendOp(Chat_EFriendOperationMsgType.Agree, mUid);
                    break;
                }
                default:
                    if (!CloneApp.IsLive) Toast.NotInCloneYet(clicked);
                    break;
            }
        }
    }
}
