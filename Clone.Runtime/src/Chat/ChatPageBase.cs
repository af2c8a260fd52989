using Clone.Core.Chat;
using Clone.Core.Chat.Data;
using Clone.Core.Chat.Messages;
using Clone.Runtime.Windows;
using UnityEngine;

namespace Clone.Runtime.Chat
{
    /// <summary>
    /// Port of ChatPageBase.lua: what the world and private pages share. The message list
    /// (<c>contentOSA</c>) shows the page's channel; a new message is added at the end and followed when
    /// the list was at the bottom or the player sent it, else counted on the unread button
    /// (<c>contentUnRead</c>); older messages come in at the top when the list is pulled past its top.
    /// </summary>
    public abstract class ChatPageBase : MonoBehaviour, IChatListHandle
    {
        /// <summary>How much of the newest message may lie below the view for the list to count as at the bottom.</summary>
        private const double AtBottomVisibility = 0.2;

        /// <summary>The window channel (EWindowChatChannel) whose messages the list shows.</summary>
        protected int mWindowChannel;
        /// <summary>Set by Start: until then the lists are not initialised and Show does nothing.</summary>
        protected bool mIsStart;
        protected ChatListAdapter mContentOSA;
        protected ChatContentUnRead mContentUnRead;
        private bool mEventsOn;

        /// <summary>The chat window's data of the running chat.</summary>
        protected static ChatWindowData Data { get { return ChatContext.Current.ChatData; } }

        /// <summary>Binds the message list and the unread button; the pages call it from Awake.</summary>
        protected void InitBase(LuaHost host)
        {
            mContentOSA = ChatListAdapter.Of(host.Obj<CloneListView>("contentOSA"));
            mContentOSA.SetHandle(this);
            mContentUnRead = host.Port<ChatContentUnRead>("contentUnRead");
        }

        /// <summary>Fills the page for its channel; ignored before Start.</summary>
        public abstract void Show();

        public virtual void Hide()
        {
            mContentUnRead.Hide();
            gameObject.SetActive(false);
        }

        public bool IsActive() { return gameObject.activeSelf; }

        /// <summary>
        /// The lists are ready once the page's own Start has initialised them; a page switched on
        /// before that had its Show ignored, so it shows now.
        /// </summary>
        protected virtual void Start()
        {
            mIsStart = true;
            InitEvent();
            if (IsActive()) Show();
        }

        protected virtual void OnDestroy()
        {
            RemoveEvent();
        }

        protected virtual void InitEvent()
        {
            Data.onAddChat.AddLuaCB(OnAddWorldChatEvent);
            mEventsOn = true;
        }

        protected virtual void RemoveEvent()
        {
            // The chat may be gone already when the page is destroyed at shutdown.
            if (mEventsOn && ChatContext.Current != null)
                ChatContext.Current.ChatData.onAddChat.RemoveLuaCB(OnAddWorldChatEvent);
            mEventsOn = false;
        }

        /// <summary>
        /// Every added chat message lands here (onAddChat). A message of another window channel, or of
        /// another partner than the open one, is not this list's.
        /// </summary>
        protected virtual void OnAddWorldChatEvent(ChatMsgStruct msg, bool isHistory)
        {
            if (this == null || !mIsStart || !gameObject.activeInHierarchy) return;
            if (msg.windowChannel != mWindowChannel) return;
            if (mWindowChannel != EWindowChatChannel.World)
            {
                long cur = Data.GetCurPrivateId();
                if (cur <= 0 || (msg.speakId != cur && msg.receiverId != cur)) return;
            }
            if (isHistory)
            {
                // History comes newest first, each page older than the last, so it goes on top; the
                // messages in view stay where they are.
                mContentOSA.InsertOneAtStart(msg, true);
                return;
            }
            int count = mContentOSA.GetItemsCount();
            bool atBottom = count == 0 || mContentOSA.GetItemSignedVisibility(count - 1) <= AtBottomVisibility;
            mContentOSA.InsertOneAtEnd(msg);
            if (atBottom || msg.speakId == ChatContext.Current.Host.SelfUserId)
                ScrollToEnd();
            else
                mContentUnRead.AddUnRead(this);
        }

        public void ScrollToEnd()
        {
            mContentOSA.SmoothScrollToBottom(0f);
        }

        /// <summary>At the bottom (position 0 or below) every message has been seen.</summary>
        public virtual void OnScrollPositionChanged(double v)
        {
            if (v <= 0.000000001 && mContentUnRead.GetActive()) mContentUnRead.Hide();
        }

        /// <summary>Pulled past the top: the next older page of this channel's history, while there is one.</summary>
        public void OnPullReleased(double pulled)
        {
            var channel = mWindowChannel == EWindowChatChannel.World ? Chat_EChatChannel.World : Chat_EChatChannel.Private;
            if (Data.HasHistoryMsg(channel)) Data.PullHistoryMsg(channel);
        }
    }
}
