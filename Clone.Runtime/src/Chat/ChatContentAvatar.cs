/*
 * Lays out the avatar, name and gender icon of a chat bubble from a PlayerBasicInfo. UpdateView
 * fills in the avatar, gender and nickname, then SetAnchor mirrors the layout by the item's
 * GetIsSelf. For self messages the avatar goes right and the name group is anchored top-right in
 * reversed order; other messages get the opposite. The avatar's horizontal offset is computed from
 * the parent's width and cached until the current chat channel changes. Avatar height and width
 * are cached on first read.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Clone.Core.Chat;
using Clone.Core.Chat.Data;
using Clone.Runtime.Lobby;
using Clone.Runtime.Windows;

namespace Clone.Runtime.Chat {
    /// <summary>
    /// Port of ChatContentAvatar.lua: the avatar-side override — anchors the
    /// avatar / name / gender by whether the message is self.
    /// </summary>
    [PortOf("ChatContentAvatar.lua")]
    [RequireComponent(typeof(LuaHost))]
    public class ChatContentAvatar : MonoBehaviour {
        ChatContentItem mItem;
        RectTransform mRtAvatar, mRtNameGp;
        TMP_Text mTxtName;
        Avatar mAvatar;
        Image mImgGender;
        HorizontalLayoutGroup mNameHlg;
        int mLastChannel = -1;
        float mSelfAvatarPosX;
        /// <summary>
        /// -1 means not yet measured. A measured size of 0 is cached as well, since the check is
        /// only &lt; 0.
        /// </summary>
        float mAvatarH = -1f, mAvatarW = -1f;

        void EnsureInit() {
            // mItem doubles as the init flag, so if the item lookup returns null, every call
            // repeats all of the lookups.
            if (mItem != null) return;
            var host = LuaHost.Of(this);
            mItem = host.Port<ChatContentItem>("item");
            mRtAvatar = host.Obj<RectTransform>("rtAvatar");
            mTxtName = host.Obj<TMP_Text>("txtName");
            mRtNameGp = host.Obj<RectTransform>("rtNameGp");
            mAvatar = host.Port<Avatar>("avatar");
            mImgGender = host.Obj<Image>("imgGender");
            mNameHlg = host.Obj<HorizontalLayoutGroup>("nameHlg");
        }

        public void SetActive(bool b) { gameObject.SetActive(b); }

        public void UpdateView(PlayerBasicInfo playerInfo) {
            EnsureInit();
            // Null info leaves the previous avatar, name and anchors as they were.
            if (playerInfo == null) return;
            SetAvatar(playerInfo);
            UIFriendSubItemInfo.SetImgGender(mImgGender, playerInfo.gender);    // shared gender helper
            mTxtName.text = playerInfo.nickName;
            SetAnchor();
        }

        void SetAnchor() {
            var avatarPos = mRtAvatar.localPosition;
            var nameGpPos = mRtNameGp.anchoredPosition;
            if (!mItem.GetIsSelf()) {    // non-self: avatar on the left, name pivot bottom-left
                mRtNameGp.pivot = new Vector2(0, 0);
                mRtNameGp.anchorMin = new Vector2(0, 1);
                mRtNameGp.anchorMax = new Vector2(0, 1);
                mRtNameGp.anchoredPosition = new Vector2(8f, nameGpPos.y);
                mTxtName.alignment = TextAlignmentOptions.MidlineLeft;
                // The negated offset moves the avatar left of the parent's centre. Only x changes;
                // y and z are kept.
                mRtAvatar.localPosition = new Vector3(-GetAvatarPosX(), avatarPos.y, avatarPos.z);
                mNameHlg.padding.left = 0;
                mNameHlg.padding.right = 109;
                mNameHlg.reverseArrangement = false;
            } else {                     // self: avatar on the right, name pivot bottom-right
                mRtNameGp.pivot = new Vector2(1, 0);
                mRtNameGp.anchorMin = new Vector2(1, 1);
                mRtNameGp.anchorMax = new Vector2(1, 1);
                mRtNameGp.anchoredPosition = new Vector2(-5f, nameGpPos.y);
                mTxtName.alignment = TextAlignmentOptions.MidlineRight;
                mRtAvatar.localPosition = new Vector3(GetAvatarPosX(), avatarPos.y, avatarPos.z);
                mNameHlg.padding.left = 109;
                mNameHlg.padding.right = 0;
                mNameHlg.reverseArrangement = true;
            }
        }

        void SetAvatar(PlayerBasicInfo playerInfo) {
            if (mAvatar != null) mAvatar.Set(playerInfo.avatarUrl, playerInfo.gender ?? 0, playerInfo.avatarFrameId ?? 0);
        }

        /// <summary>GetAvatarPosX = (avatarGp.w − rtAvatar.w)/2 − 15, cached per chat channel.</summary>
        float GetAvatarPosX() {
            // With no current ChatContext the channel reads as 0, so the offset is computed once
            // and kept.
            int ch = ChatContext.Current != null ? ChatContext.Current.ChatData.GetCurWindowChannel() : 0;
            if (mLastChannel != ch) {
                mLastChannel = ch;
                // Example: a parent 700 wide and an avatar 100 wide give (700 − 100) × 0.5 − 15 =
                // 285. The parent is cast to RectTransform, so the item must sit under a UI
                // parent.
                mSelfAvatarPosX = (((RectTransform)mItem.transform.parent).rect.width - mRtAvatar.rect.width) * 0.5f - 15;
            }
            return mSelfAvatarPosX;
        }

        float GetAvatarH() { if (mAvatarH < 0) mAvatarH = mRtAvatar.rect.height; return mAvatarH; }
        public float GetAvatarHalfH() { EnsureInit(); return GetAvatarH() * 0.5f; }
        float GetAvatarW() { if (mAvatarW < 0) mAvatarW = mRtAvatar.rect.height; return mAvatarW; }   // reads rect.height, as the original does
        public float GetAvatarHalfW() { EnsureInit(); return GetAvatarW() * 0.5f; }
    }
}
