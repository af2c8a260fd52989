using Clone.Core.Chat;
using Clone.Core.Chat.Data;
using Clone.Runtime.Lobby;
using TMPro;
using UnityEngine;

namespace Clone.Runtime.Chat
{
    /// <summary>
    /// Port of ChatPlayerItem.lua: one partner in the private page's player list, with avatar, name,
    /// the selected mark and the unread red dot. A click opens the conversation with that partner.
    /// </summary>
    [PortOf("ChatPlayerItem.lua")]
    [RequireComponent(typeof(LuaHost))]
    public class ChatPlayerItem : MonoBehaviour, IChatListItem, IClickHandler
    {
        private Avatar mAvatar;
        private TMP_Text mTxtName;
        private GameObject mGoSelect;
        private GameObject mGoRedDot;
        /// <summary>
        /// Stays -1 until a model is set. Clicks are ignored while the id is 0 or less.
        /// </summary>
        private long mId = -1;
        private bool mInit;
        /// <summary>
        /// Remembers the context subscribed to, so OnDisable removes the callback from that one
        /// even if Current has changed since. Being non-null also stops a second subscription.
        /// </summary>
        private ChatContext mSubbed;

        /// <summary>
        /// Public methods can run before Awake, so each one calls this first.
        /// </summary>
        private void EnsureInit()
        {
            if (mInit) return;
            mInit = true;
            var host = LuaHost.Of(this);
            mAvatar = host.Port<Avatar>("avatar");
            mTxtName = host.Obj<TMP_Text>("txtName");
            mGoSelect = host.Go("goSelect");
            mGoRedDot = host.Go("goRedDot");
        }

        private void Awake() { EnsureInit(); }

        private void OnEnable()
        {
            var ctx = ChatContext.Current;
            // With no current context at enable time, the row gets no red-dot updates until it is
            // enabled again.
            if (ctx == null || mSubbed != null) return;
            mSubbed = ctx;
            ctx.ChatData.GetPrivateData().onRedDotChangeEvent.AddLuaCB(OnRedDotChange);
        }

        private void OnDisable()
        {
            if (mSubbed == null) return;
            mSubbed.ChatData.GetPrivateData().onRedDotChangeEvent.RemoveLuaCB(OnRedDotChange);
            mSubbed = null;
        }

        public long GetId() { return mId; }

        public void UpdateFromModel(object model)
        {
            EnsureInit();
            var player = model as ChatPrivatePlayer;
            var ctx = ChatContext.Current;
            if (player == null || ctx == null) return;
            mId = player.id;
            PlayerBasicInfo info = ctx.Players.GetInfo(mId);
            if (info != null)
            {
                if (mTxtName != null) mTxtName.text = info.nickName;
                if (mAvatar != null) mAvatar.Set(info.avatarUrl, info.gender ?? 0, info.avatarFrameId ?? 0);
            }
            SetRedDot(ctx.Players.GetHasUnread(mId));
            if (mId == ctx.ChatData.GetCurPrivateId()) Select(); else Unselect();
        }

        public void Select() { EnsureInit(); mGoSelect.SetActive(true); }

        public void Unselect() { EnsureInit(); mGoSelect.SetActive(false); }

        public bool IsSelect() { EnsureInit(); return mGoSelect.activeSelf; }

        public void SetRedDot(bool bShow)
        {
            EnsureInit();
            if (mGoRedDot != null) mGoRedDot.SetActive(bShow);
        }

        /// <summary>Id 0 stands for every row.</summary>
        private void OnRedDotChange(long userId, bool hasUnread)
        {
            // Unity's == reports a destroyed object as null, so a callback that arrives after
            // destruction does nothing.
            if (this == null) return;
            if (userId == 0 || userId == mId) SetRedDot(hasUnread);
        }

        public void OnButtonClick(string clicked, LuaHost target)
        {
            // The page answers the change of partner (onChangeCurPrivate) by unselecting the other
            // rows and showing this conversation.
            if (clicked != "OnClickPlayer" || mId <= 0) return;
            // The mark is shown at once rather than waiting for the page's answer.
            Select();
            ChatContext.Current?.ChatData.GetPrivateData().SetCurPrivateId(mId);
        }
    }
}
