/*
 * Shared base for the player-info block inside friend rows. It looks up its child controls on
 * first use and fills the avatar, nickname, gender icon, rank and VIP badge from a
 * PlayerBasicInfo. Sub-classes set mUid and the state text. The info button opens the player's
 * info window for that uid unless clicking has been turned off.
 */
using Clone.Core.Chat;
using Clone.Core.Chat.Data;
using Clone.Runtime.Lobby;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Clone.Runtime.Windows
{
    /// <summary>Player info sub-component embedded in the friend tabs: avatar, nickname, gender,
    /// rank and VIP, with an info button; sub-classes add their own state.</summary>
    public abstract class UIFriendSubItemInfo : MonoBehaviour, IClickHandler
    {
        protected LuaHost mHost;
        protected TMP_Text txtNickName;
        protected TMP_Text txtState;
        private Image imgGender;
        private UIRankIcon rankIcon;
        private UIVipIcon vipIcon;
        private Avatar avatar;
        protected long mUid;
        /// <summary>
        /// Clicks are allowed until SetCanClick(false) is called.
        /// </summary>
        private bool mIsCanClick = true;

        public long Uid => mUid;

        // Lua: tonumber("…",16)/255 -> Unity 0-1 float color
        private static Color Hex(int rgb) => new Color(((rgb >> 16) & 0xFF) / 255f, ((rgb >> 8) & 0xFF) / 255f, (rgb & 0xFF) / 255f, 1f);
        /// <summary>
        /// Red 0xD1 is 209, so the red channel is 209/255, about 0.82; alpha is always 1.
        /// </summary>
        public static readonly Color ClrApply = Hex(0xD1A66F);        // 209,166,111
        public static readonly Color ClrOnline = Hex(0x13CB50);       // 19,203,80    online green
        public static readonly Color ClrOffline = Hex(0xC8AF8F);      // 200,175,143  offline

        protected static ChatContext Ctx => ChatContext.Current;

        /// <summary>
        /// The lookups happen once, and a non-null mHost marks them done; sub-classes call this
        /// before touching the cached fields.
        /// </summary>
        protected void EnsureInit()
        {
            if (mHost != null) return;
            mHost = LuaHost.Of(this);
            txtNickName = mHost.Obj<TMP_Text>("txtNickName");
            txtState = mHost.Obj<TMP_Text>("txtState");
            imgGender = mHost.Obj<Image>("imgGender");
            rankIcon = mHost.Port<UIRankIcon>("rankIcon");
            vipIcon = mHost.Port<UIVipIcon>("vipIcon");
            avatar = mHost.Port<Avatar>("avatar");
        }

        public void SetCanClick(bool can) => mIsCanClick = can;

        /// <summary>Lua UIFriendSubItemInfo.UpdateInfo: avatar, nick, gender, rank, VIP.</summary>
        protected void UpdateBasic(PlayerBasicInfo data)
        {
            EnsureInit();
            // The controls are still resolved for null data, but nothing on screen changes.
            if (data == null) return;
            if (txtNickName != null) txtNickName.text = data.nickName;
            avatar?.Set(data.avatarUrl, data.gender ?? 0, data.avatarFrameId ?? 0);
            SetImgGender(imgGender, data.gender);
            rankIcon?.LoadRankByBasicInfo(data);
            // A missing VIP exp counts as 0.
            var vipLevel = PlayVipData.CalLevel(data.playVipExp ?? 0);
            if (vipIcon != null)
            {
                // Level 0 hides the badge; any other level loads its icon.
                if (vipLevel == 0)
                {
                    vipIcon.gameObject.SetActive(false);
                }
                else
                {
                    vipIcon.LoadVipIcon(vipLevel, true, true);
                }
            }
        }

        public static void SetImgGender(Image img, int? gender)
        {
            if (img == null) return;
            // Only gender 1 picks the sprite ending "01"; null or any other value picks the one
            // ending "02".
            var unknown = gender != 1;
            var sprite = WindowRegistry.FindSprite("icon_ty_Gender_0" + (unknown ? 2 : 1));
            // If the sprite is not found, the image keeps its current sprite.
            if (sprite != null) img.sprite = sprite;
        }

        // --------- event handlers ----------------------------------------

        // Lua OnBtnInfo: _canClick gate -> ShowUserInfoWindow(self.mUid).
        private void BtnInfo()
        {
            // When clicking is turned off, the press is dropped.
            if (!mIsCanClick) return;
            UserInfoWindow.ShowUserInfoWindow(mUid);
        }

        public void OnButtonClick(string clicked, LuaHost target)
        {
            switch (clicked)
            {
                case "BtnInfo":
                {
                    BtnInfo();
                    break;
                }
                default:
                    if (!CloneApp.IsLive) Toast.NotInCloneYet(clicked);
                    break;
            }
        }
    }
}
