using Clone.Core.Chat;
using Clone.Core.Chat.Messages;
using Clone.Runtime.Windows;
using UnityEngine;

namespace Clone.Runtime.Chat
{
    /// <summary>
    /// Port of ChatEmojiPanel.lua: the emoji grid under the chat input. It holds one
    /// <see cref="ChatBtnEmojiItem"/> per emoji of the table; picking one sends it as an emoji
    /// message of the open page and marks it as the last picked.
    /// </summary>
    [PortOf("ChatEmojiPanel.lua")]
    [RequireComponent(typeof(LuaHost))]
    public class ChatEmojiPanel : MonoBehaviour
    {
        private CloneListView mGrid;
        private bool mFilled;

        private void EnsureInit()
        {
            if (mGrid != null) return;
            mGrid = LuaHost.Of(this).Obj<CloneListView>("gridEmoji");
        }

        public void Show()
        {
            gameObject.SetActive(true);
            EnsureInit();
            // The table does not change while the game runs, so the grid is built once.
            if (mFilled || mGrid == null) return;
            mFilled = true;
            var ids = new System.Collections.Generic.List<int>(ChatEmojiAssets.Table.Keys);
            mGrid.Fill(ids.Count, (item, i) =>
            {
                var btn = item.GetComponent<ChatBtnEmojiItem>();
                if (btn != null) btn.SetInfo(ids[i], this);
            });
        }

        public void Hide()
        {
            gameObject.SetActive(false);
        }

        /// <summary>
        /// Sends the emoji (its id is the message's text) to the open page's channel; the picked button
        /// marks itself, the others are cleared.
        /// </summary>
        public void OnSelectBtnEmoji(int type)
        {
            if (mGrid != null)
            {
                foreach (var item in mGrid.Items)
                {
                    var btn = item != null ? item.GetComponent<ChatBtnEmojiItem>() : null;
                    if (btn != null && btn.type != type) btn.Reset();
                }
            }
            var ctx = ChatContext.Current;
            if (ctx == null) return;
            ctx.ChatData.SendChatMsg(Chat_EChatMsgType.Emoji, type.ToString(System.Globalization.CultureInfo.InvariantCulture));
        }
    }
}
