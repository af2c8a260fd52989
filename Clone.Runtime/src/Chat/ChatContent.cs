using UnityEngine;
using Clone.Core.Chat.Data;
using Clone.Core.Chat.Messages;

namespace Clone.Runtime.Chat {
    /// <summary>
    /// Port of the ChatContent* set: variant contents of a chat bubble. Factory = ChatMessageView.
    /// </summary>
    public abstract class ChatContent : MonoBehaviour {
        /// <summary>
        /// Identifies which message type this content variant renders.
        /// </summary>
        public abstract Chat_EChatMsgType MsgType { get; }
        /// <summary>Lua ChatContent:UpdateView(playerInfo, content) -> bool consumed.</summary>
        public virtual bool UpdateView(PlayerBasicInfo playerInfo, ChatMsgStruct msg) { return false; }
        public virtual void SetActive(bool active) { gameObject.SetActive(active); }
    }
}
