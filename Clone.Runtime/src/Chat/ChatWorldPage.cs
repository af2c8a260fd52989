/*
 * Shows the world chat channel. Awake sets the page's channel and runs the base setup. Start
 * initializes the list view before the base Start and subscribes to full-list refreshes. Show does
 * nothing until Start has run; after that it marks this channel as current, reloads the world list
 * and scrolls to the bottom.
 */
using System.Collections.Generic;
using Clone.Core.Chat;
using Clone.Core.Chat.Data;
using Clone.Core.Chat.Messages;
using UnityEngine;

namespace Clone.Runtime.Chat
{
    [PortOf("ChatWorldPage.lua")]
    [RequireComponent(typeof(LuaHost))]
    public class ChatWorldPage : ChatPageBase
    {
        /// <summary>
        /// Stored in mWindowChannel and passed to SetCurWindowChannel on every Show.
        /// </summary>
        const int WorldWindowChannel = 3;

        bool mRefreshSubscribed;
        void Awake()
        {
            mWindowChannel = WorldWindowChannel;
            InitBase(LuaHost.Of(this));
        }

        /// <summary>
        /// Show receiver called by ChatToggleMgr's page holder.
        /// </summary>
        public override void Show()
        {
            if (!mIsStart) return;
            var windowData = Data;
            windowData.SetCurWindowChannel(WorldWindowChannel);
            var items = windowData.GetWorldData().GetWorldChatList(true);
            mContentOSA.ResetItems(items, true);
            mContentOSA.SmoothScrollToBottom(0f);
        }

        protected override void Start()
        {
            // The list view is initialized here, before base.Start runs.
            mContentOSA.CheckInit();
            base.Start();
            Data.GetWorldData().onRefreshMsg.AddLuaCB(OnRefreshMsg);
            mRefreshSubscribed = true;
        }

        protected override void OnDestroy()
        {
            var ctx = ChatContext.Current;
            // The removal is skipped when Start never subscribed or when no chat context is left.
            if (ctx != null && mRefreshSubscribed)
                ctx.ChatData.GetWorldData().onRefreshMsg.RemoveLuaCB(OnRefreshMsg);
            base.OnDestroy();
        }

        protected override void OnAddWorldChatEvent(ChatMsgStruct msg, bool isHistory)
        {
            // Messages from any other channel are dropped before the base handling.
            if (msg.channel != Chat_EChatChannel.World) return;
            base.OnAddWorldChatEvent(msg, isHistory);
        }

        void OnRefreshMsg(List<ChatMsgStruct> list)
        {
            // Refreshes that arrive while the page is destroyed or hidden are ignored; the next
            // Show reloads the list.
            if (this == null || !gameObject.activeInHierarchy) return;
            mContentOSA.ResetItems(list, true);
        }
    }
}
