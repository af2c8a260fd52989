using Clone.Core.Chat;
using Clone.Core.Chat.Data;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Clone.Runtime.Chat
{
    /// <summary>
    /// Port of ChatContentItem.lua: one message of a chat list. It shows the speaker's avatar and name
    /// on their side (self right, others left) and the content: the <see cref="ChatContent"/> variant
    /// of the message's type when one takes it, else the message's text. A click on the avatar opens
    /// the player menu, a click on the content the report window.
    /// </summary>
    [PortOf("ChatContentItem.lua")]
    [RequireComponent(typeof(LuaHost))]
    public class ChatContentItem : MonoBehaviour, IChatListItem, IClickHandler
    {
        private ChatContentAvatar mAvatar;
        private RectTransform mRtContent;
        private TMP_Text mTxtContent;
        private ChatContent[] mContents;
        private ChatMsgStruct mMsg;
        private bool mIsSelf;
        private bool mInit;

        /// <summary>The layout that lines the content up on the speaker's side.</summary>
        public HorizontalOrVerticalLayoutGroup contentLayoutGroup { get; private set; }

        private void EnsureInit()
        {
            if (mInit) return;
            mInit = true;
            var host = LuaHost.Of(this);
            mAvatar = host.Port<ChatContentAvatar>("contentAvatar");
            mRtContent = host.Obj<RectTransform>("rtContent");
            mTxtContent = host.Obj<TMP_Text>("txtContent");
            contentLayoutGroup = host.Obj<HorizontalOrVerticalLayoutGroup>("contentLayoutGroup");
            mContents = GetComponentsInChildren<ChatContent>(true);
        }

        private void Awake() { EnsureInit(); }

        public bool GetIsSelf() { return mIsSelf; }

        public ChatMsgStruct GetMsgStruct() { return mMsg; }

        public Vector3 GetContentWorldPos() { EnsureInit(); return mRtContent.position; }

        public float GetContentW() { EnsureInit(); return mRtContent.rect.width; }

        public float GetContentH() { EnsureInit(); return mRtContent.rect.height; }

        public void UpdateFromModel(object model)
        {
            EnsureInit();
            mMsg = model as ChatMsgStruct;
            var ctx = ChatContext.Current;
            if (mMsg == null || ctx == null) return;
            mIsSelf = mMsg.speakId == ctx.Host.SelfUserId;
            // The own info is filled from the host on the first ask; an unknown speaker keeps the
            // avatar blank.
            PlayerBasicInfo player = ctx.Players.GetInfo(mMsg.speakId);
            if (mAvatar != null) mAvatar.UpdateView(player);

            bool consumed = false;
            foreach (ChatContent content in mContents)
            {
                if (content.MsgType == mMsg.msgType && !consumed)
                    consumed = content.UpdateView(player, mMsg);
                else
                    content.SetActive(false);
            }
            if (!consumed) SetSecondLevelView(ctx);
            else if (mTxtContent != null) mTxtContent.gameObject.SetActive(false);
        }

        /// <summary>The text bubble: the words, or the line a type with no view of its own reads as.</summary>
        private void SetSecondLevelView(ChatContext ctx)
        {
            if (contentLayoutGroup != null)
                contentLayoutGroup.childAlignment = mIsSelf ? TextAnchor.UpperRight : TextAnchor.UpperLeft;
            if (mTxtContent == null) return;
            mTxtContent.gameObject.SetActive(true);
            mTxtContent.text = LobbyChatRules.ItemText(mMsg.msgType, mMsg.chatContent, ctx.Host.Translate);
        }

        public void OnButtonClick(string clicked, LuaHost target)
        {
            if (mMsg == null) return;
            switch (clicked)
            {
                case "OnAvatarClick":
                    // The menu is for other players; its arrow points at the avatar's right edge.
                    if (!mIsSelf && mAvatar != null)
                        ChatSelectPlayerWindow.ShowFor(mAvatar.transform.position, new Vector2(mAvatar.GetAvatarHalfW(), 0f), mMsg.speakId);
                    break;
                case "OnContentClick":
                    if (ChatReportRules.CanReport(mIsSelf, mMsg.msgType))
                        ChatReportWindow.ShowFor(this);
                    break;
            }
        }
    }
}
