/*
 * Binds one banned player to a list row and lets the player lift the ban. OnModelAttached fills
 * the avatar, ID and nickname, and stores the user id. A BtnSubMenu click opens a confirmation
 * alert, and its confirm callback removes that id through the current chat context's ban manager.
 */
using Clone.Core.Chat;
using Clone.Core.Chat.Data;
using Clone.Runtime.Lobby;
using TMPro;
using UnityEngine;

namespace Clone.Runtime.Windows
{
    /// <summary>Ban list element with a remove action.</summary>
    /// <port_of>UIFriendItemBan.lua</port_of>
    [PortOf("UIFriendItemBan.lua")]
    [RequireComponent(typeof(LuaHost))]
    public class UIFriendItemBan : MonoBehaviour, IClickHandler
    {
        private long mUid;

        public long Uid => mUid;

        /// <summary>Lua SetInfo.</summary>
        public void OnModelAttached(LocalBanPlayerStruct info)
        {
            var host = LuaHost.Of(this);
            mUid = info.userId;
            host.Port<Avatar>("avatar")?.Set(info.avatarUrl, info.gender ?? 0, info.avatarFrameId ?? 0);
            var id = host.Obj<TMP_Text>("txtId");
            // With userId 12345 the label reads "12345:ID".
            if (id != null) id.text = string.Format("{0}:ID", info.userId);
            var nick = host.Obj<TMP_Text>("txtName");
            if (nick != null) nick.text = info.nickName;
        }

        // --------- event handlers ----------------------------------------

        private void BtnSubMenu()
        {
            // Copied into a local so the callback removes the id shown when the alert opened, even
            // if the row is rebound before the player answers.
            var uid = mUid;
            WindowApi.ShowAlert(Lang.Tr("是否将ID:{1}移出屏蔽名单", uid), null, () =>
            {
                var ctx = ChatContext.Current;
                // With no current chat context, confirming does nothing.
                ctx?.Friends.GetMgrBans().RemoveBan(uid);
            }, null);
        }

        public void OnButtonClick(string clicked, LuaHost target)
        {
            switch (clicked)
            {
                case "BtnSubMenu":
                {
                    BtnSubMenu();
                    break;
                }
                default:
                    if (!CloneApp.IsLive) Toast.NotInCloneYet(clicked);
                    break;
            }
        }
    }
}
