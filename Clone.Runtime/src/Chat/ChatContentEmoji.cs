/*
 * Plays an animated Spine emote as the content of a chat bubble. UpdateView resolves the message
 * text into an emoji type and an animation name. It swaps the skeleton data only when the type
 * differs from the last one, then aligns the parent layout by sender side. It then loops the named
 * animation on track 0 and reports the message as consumed. SetActive(false) clears track 0, so a
 * hidden bubble stops animating.
 */
using Spine.Unity;
using UnityEngine;
using UnityEngine.UI;
using Clone.Core.Chat.Data;
using Clone.Core.Chat.Messages;

namespace Clone.Runtime.Chat {
    /// <summary>
    /// Port of ChatContentEmoji.lua: spine emote bubble — owns a SkeletonGraphic
    /// (the SpineEmoji child on the chat bubble).
    /// </summary>
    [PortOf("ChatContentEmoji.lua")]
    [RequireComponent(typeof(LuaHost))]
    public class ChatContentEmoji : ChatContent {
        ChatContentItem mItem;
        SkeletonGraphic mSpine;
        /// <summary>
        /// Starts at 1, so a first message of type 1 keeps the skeleton already on the
        /// SkeletonGraphic and loads nothing.
        /// </summary>
        int mEmojiType = 1;

        public override Chat_EChatMsgType MsgType { get { return Chat_EChatMsgType.Emoji; } }

        void EnsureInit() {
            if (mItem != null) return;
            var host = LuaHost.Of(this);
            mItem = host.Port<ChatContentItem>("item");
            mSpine = host.Obj<SkeletonGraphic>("spineEmoji");
        }

        public override bool UpdateView(PlayerBasicInfo playerInfo, ChatMsgStruct content) {
            EnsureInit();
            var (type, name) = ChatWindowRules.ResolveEmoji(ChatEmojiAssets.Table, content.chatContent);
            // mEmojiType is updated even when ChangeSpine finds no asset, so the same type is not
            // retried on the next message.
            if (mEmojiType != type) { ChangeSpine(type); mEmojiType = type; }

            // self -> childAlignment = UpperRight + spacing 10; else childAlignment = UpperLeft.
            var parentLayout = mItem.contentLayoutGroup;
            if (!mItem.GetIsSelf()) {
                parentLayout.childAlignment = TextAnchor.UpperLeft;
            } else {
                parentLayout.childAlignment = TextAnchor.UpperRight;
                parentLayout.spacing = 10f;
            }
            gameObject.SetActive(true);
            SetAnimation(name);
            return true;    // consumed (so SetSecondLevelView is skipped)
        }

        void SetAnimation(string animationName) {
            if (mSpine == null || mSpine.AnimationState == null || mSpine.Skeleton == null) return;
            // An unknown name only logs a warning and leaves the current animation playing.
            if (mSpine.Skeleton.Data.FindAnimation(animationName) == null) {
                Debug.LogWarning("[Clone chat] emoji animation '" + animationName + "' is not in the skeleton");
                return;
            }
            mSpine.AnimationState.SetAnimation(0, animationName, true);
        }

        /// <summary>ChangeSpine: swap the SkeletonDataAsset for the emoji type and re-Initialize.</summary>
        void ChangeSpine(int type) {
            var data = ChatEmojiAssets.LoadEmoji(type);
            if (data == null) return;
            mSpine.skeletonDataAsset = data;
            // Initialize(true) rebuilds the skeleton from the new asset, so the following
            // SetAnimation looks up names in the new type's animations.
            mSpine.Initialize(true);
        }

        public override void SetActive(bool bActive) {
            gameObject.SetActive(bActive);
            EnsureInit();
            if (!bActive && mSpine != null && mSpine.AnimationState != null) mSpine.AnimationState.SetEmptyAnimation(0, 0f);
        }
    }
}
