/*
 * Runs the private-chat page, which holds a list of conversation partners (mPlayerOSA) and the
 * messages of the selected conversation (mContentOSA, from the base class). SetInfo picks friend
 * or non-friend mode: channel 2 for friends, 1 otherwise, written into the shared chat data. Show
 * rebuilds the list, selects and scrolls to the last conversation, and loads its messages. After
 * that, changes arrive through chat-data callbacks that InitEvent adds and RemoveEvent removes.
 * Unread red dots are reduced when the selected conversation's newest message is in view, and
 * OnDisable unselects players and clears the current id for its channel.
 */
using System;
using System.Collections.Generic;
using Clone.Core.Chat;
using Clone.Core.Chat.Data;
using UnityEngine;

namespace Clone.Runtime.Chat
{
    /// <summary>Port of ChatPrivatePage.lua.</summary>
    [PortOf("ChatPrivatePage.lua")]
    [RequireComponent(typeof(LuaHost))]
    public class ChatPrivatePage : ChatPageBase
    {
        /// <summary>
        /// Partner list; each entry is a ChatPrivatePlayer holding only an id, and its views are
        /// ChatPlayerItem components.
        /// </summary>
        private ChatListAdapter mPlayerOSA;
        /// <summary>
        /// Set only by SetInfo; it chooses which private list and which last id are read.
        /// </summary>
        private bool mIsFriend;

        /// <summary>
        /// True from InitEvent until RemoveEvent, so RemoveEvent only unregisters callbacks that
        /// were registered.
        /// </summary>
        private bool mEventsOn;

        private void Awake()
        {
            var host = LuaHost.Of(this);
            InitBase(host);

            mPlayerOSA = ChatListAdapter.Of(host.Obj<Windows.CloneListView>("playerOSA"));
            mPlayerOSA.SetHandle(null);
        }

        /// <summary>Lua <c>ChatPrivatePage:SetInfo(bFriend)</c>.</summary>
        public void SetInfo(bool bFriend)
        {
            mIsFriend = bFriend;
            // Example: SetInfo(true) gives channel 2, so OnAddPrivate and OnMovePlayerToFirst
            // ignore events tagged with channel 1.
            mWindowChannel = bFriend ? 2 : 1;
            Data.SetCurWindowChannel(mWindowChannel);
        }

        public bool GetIsFriend() { return mIsFriend; }

        public override void Show()
        {
            // Show does nothing until mIsStart is set; Start initialises both adapters before
            // base.Start.
            if (!mIsStart)
            {
                return;
            }

            // SetOSA runs before the current id is overwritten below, so the content it loads
            // matches the id that was current before Show.
            SetOSA();
            // open the page at the conversation the player was last in
            var chatData = Data;
            // The page reopens at the conversation last used in this mode.
            var lastId = chatData.GetPrivateData().GetLastPrivateId(mIsFriend);
            chatData.GetPrivateData().SetCurPrivateId(lastId);
            mContentUnRead.Hide();
        }

        protected override void Start()
        {
            // Both adapters are initialised before base.Start, so any use of them during
            // base.Start finds them ready.
            mPlayerOSA.CheckInit();
            mContentOSA.CheckInit();
            base.Start();
        }

        private void OnDisable()
        {
            // Passing -1 unselects every selected item whose id is not -1.
            ResetPlayerState(-1);

            // The friend flag is derived from the channel, which SetInfo keeps in step with
            // mIsFriend.
            bool bFriend = mWindowChannel == 2;
            // Null-conditional because the chat context may already be gone when the page is
            // disabled.
            ChatContext.Current?.ChatData.GetPrivateData().ClearCurPrivateId(bFriend);
        }

        protected override void InitEvent()
        {
            base.InitEvent();
            var chatData = Data;
            chatData.onChangeCurPrivate.AddLuaCB(OnChangeCurPrivate);
            chatData.onAddPrivate.AddLuaCB(OnAddPrivate);
            chatData.onRemovePrivate.AddLuaCB(OnRemovePrivate);
            chatData.onMovePlayerToFirst.AddLuaCB(OnMovePlayerToFirst);
            mEventsOn = true;
        }

        protected override void RemoveEvent()
        {
            base.RemoveEvent();
            // The context may be null at teardown, and mEventsOn prevents removing callbacks
            // twice.
            if (ChatContext.Current != null && mEventsOn)
            {
                var chatData = ChatContext.Current.ChatData;
                chatData.onChangeCurPrivate.RemoveLuaCB(OnChangeCurPrivate);
                chatData.onAddPrivate.RemoveLuaCB(OnAddPrivate);
                chatData.onRemovePrivate.RemoveLuaCB(OnRemovePrivate);
                chatData.onMovePlayerToFirst.RemoveLuaCB(OnMovePlayerToFirst);
            }
            mEventsOn = false;
        }

        // ---- private ------------------------------------------------------

        private void SetOSA()
        {
            // bOpen is true when the last conversation's id is still in the list.
            bool bOpen = SetPlayer();

            var chatData = Data;
            long curId = chatData.GetPrivateData().GetCurPrivateId();
            // A current id above zero loads that conversation; otherwise the content is cleared
            // only when the last id was not found.
            if (curId > 0)
            {
                OnChangeCurPrivate(curId);
                return;
            }
            ResetContent(bOpen);
        }

        private bool SetPlayer()
        {
            var chatData = Data;
            var privateList = chatData.GetPrivateData().GetPrivateList(mIsFriend);
            var items = new List<object>();

            // Inside this method, bOpen means the last id was not found in the list, which is the
            // reverse of the value the method returns.
            bool bOpen = true;
            long lastPrivateId = chatData.GetPrivateData().GetLastPrivateId(mIsFriend);
            foreach (long id in privateList)
            {
                items.Add(new ChatPrivatePlayer { id = id });
                if (lastPrivateId == id)
                {
                    bOpen = false;
                }
            }
            mPlayerOSA.ResetItems(items);

            // A last id (other than the -1 "none" value) that is no longer in the list clears the
            // current id and calls SetLastPrivate for this mode.
            if (bOpen && lastPrivateId != -1)
            {
                chatData.GetPrivateData().ResetCurPrivateId();
                chatData.GetPrivateData().SetLastPrivate(mIsFriend);
            }
            // The result comes from MovePlayer, which reads the last id again, so it reflects any
            // change made just above.
            return MovePlayer(chatData, privateList);
        }

        private bool MovePlayer(ChatWindowData chatData, List<long> playerList)
        {
            // Unlike SetPlayer, this reads the last id with no friend argument.
            long lastPrivateId = chatData.GetPrivateData().GetLastPrivateId();
            int selPlayerIndex = playerList.IndexOf(lastPrivateId);
            bool bCheck = selPlayerIndex != -1;
            if (bCheck)
            {
                mPlayerOSA.ScrollTo(selPlayerIndex, 0.5f, 0.5f);
                // Entries may be null or lack a ChatPlayerItem; only the first one whose id
                // matches is selected.
                foreach (var item in mPlayerOSA.Items)
                {
                    var playerItem = item != null ? item.GetComponent<ChatPlayerItem>() : null;
                    if (playerItem != null && lastPrivateId == playerItem.GetId())
                    {
                        playerItem.Select();
                        break;
                    }
                }
            }
            return bCheck;
        }

        private void ResetContent(bool bOpen)
        {
            // bOpen true leaves the shown messages in place.
            if (!bOpen)
            {
                TxtEffRecycleNow();
                mContentOSA.ClearItem(true);
            }
        }

        private void OnChangeCurPrivate(long uid)
        {
            // Unity's overloaded == makes this true once the component is destroyed, and callbacks
            // may still arrive after that.
            if (this == null)
            {   // guard against late delayed events
                return;
            }
            TxtEffRecycleNow();
            // Order: unselect the other players, load the messages, hide the unread marker, then
            // reduce the red dot for the new id.
            ResetPlayerState(uid);
            SetContent(uid);
            mContentUnRead.Hide();
            TryReduceRedDot();
        }

        private void SetContent(long selectId)
        {
            var msgs = Data.GetPrivateData().GetPrivateChatList(selectId);
            mContentOSA.ResetItems(msgs, true);
            // An empty list skips the scroll, because index Count-1 would be -1; with 5 messages
            // it scrolls to index 4.
            if (msgs.Count > 0)
            {
                mContentOSA.ScrollTo(msgs.Count - 1, 0, 0);
            }
        }

        private void ResetPlayerState(long selectId)
        {
            foreach (var item in mPlayerOSA.Items)
            {
                var playerItem = item != null ? item.GetComponent<ChatPlayerItem>() : null;
                // The item matching selectId keeps its state; only other selected items are
                // unselected.
                if (playerItem != null && selectId != playerItem.GetId() && playerItem.IsSelect())
                {
                    playerItem.Unselect();
                }
            }
        }

        private void TryReduceRedDot()
        {
            var context = ChatContext.Current;
            long curId = context.ChatData.GetCurPrivateId();
            // This acts only when the players data reports unread messages for the current id; the
            // dot is then cleared on every selected list item.
            if (context.Players.GetHasUnread(curId))
            {
                context.ChatData.GetPrivateData().ReduceRedDot(curId, mIsFriend);
                foreach (var item in mPlayerOSA.Items)
                {
                    var playerItem = item != null ? item.GetComponent<ChatPlayerItem>() : null;
                    if (playerItem != null && playerItem.IsSelect())
                    {
                        playerItem.SetRedDot(false);
                    }
                }
            }
        }

        protected override void OnAddWorldChatEvent(ChatMsgStruct msg, bool isHistory)
        {
            // Messages for an inactive page are ignored, and the base handler is skipped too.
            if (!gameObject.activeInHierarchy)
            {
                return;
            }
            base.OnAddWorldChatEvent(msg, isHistory);

            int count = mContentOSA.GetItemsCount();
            // An empty list counts as visibility 0, so it passes the 0.2 threshold and reduces the
            // dot.
            double visibility = count > 0 ? mContentOSA.GetItemSignedVisibility(count - 1) : 0;
            if (visibility <= 0.2)
            {
                TryReduceRedDot();
            }
        }

        private void OnAddPrivate(long id, int channel)
        {
            if (this == null || mWindowChannel != channel)
            {
                return;
            }
            // New conversations go to the top of the list.
            mPlayerOSA.InsertOneAtStart(new ChatPrivatePlayer { id = id });
        }

        private void OnRemovePrivate(int index)
        {
            if (this == null)
            {
                return;
            }
            // While hidden, the list is left untouched and only the content is cleared.
            if (!gameObject.activeSelf || !gameObject.activeInHierarchy)
            {
                ResetContent(false);
                return;
            }
            mPlayerOSA.RemoveOne(index);
            ResetContent(false);
            if (mContentUnRead.GetActive())
            {
                mContentUnRead.Hide();
            }
        }

        private void OnMovePlayerToFirst(int index, int channel)
        {
            if (this == null || mWindowChannel != channel)
            {
                return;
            }
            mPlayerOSA.MoveOneAtStart(index);
        }

        public override void OnScrollPositionChanged(double v)
        {
            base.OnScrollPositionChanged(v);
            // Zero within 1e-9 or any negative value reduces the dot; for example, v = 1e-12
            // counts as zero.
            if (Math.Abs(v) < 0.000000001 || v < 0)
            {
                TryReduceRedDot();
            }
        }

        private void TxtEffRecycleNow()
        {
        }
    }
}
