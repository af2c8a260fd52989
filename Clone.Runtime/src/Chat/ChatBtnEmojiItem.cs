/*
 * Shows one emoji choice in the picker grid. The owning ChatEmojiPanel calls SetInfo to bind a
 * type, and the icon sprite is looked up by a name built from that type. A click reports the type
 * to the panel and lights the selection background, and Reset turns it off. Lookups run lazily in
 * EnsureInit, so SetInfo, SetSelect and Reset work even before Start.
 */
using UnityEngine;
using UnityEngine.UI;
using Clone.Core.Chat.Data;
using Clone.Runtime.Windows;

namespace Clone.Runtime.Chat {
    /// <summary>
    /// Port of ChatBtnEmojiItem.lua — emoji icon widget inside ItemGridView.
    /// </summary>
    [PortOf("ChatBtnEmojiItem.lua")]
    [RequireComponent(typeof(LuaHost))]
    public class ChatBtnEmojiItem : MonoBehaviour {
        public int type { get; private set; }
        Image mImgSelectBg, mImgIcon;
        ChatEmojiPanel mPanel;
        bool mInit;

        void EnsureInit() {
            if (mInit) return;
            mInit = true;
            var host = LuaHost.Of(this);
            mImgSelectBg = host.Obj<Image>("imgSelectBg");
            mImgIcon = host.Obj<Image>("imgIcon");
        }

        void Start() {
            EnsureInit();
            var btn = GetComponent<Button>();
            if (btn != null) btn.onClick.AddListener(OnClickBtn);
        }

        /// <summary>Lua SetInfo(type).</summary>
        public void SetInfo(int setType, ChatEmojiPanel panel) {
            EnsureInit();
            mPanel = panel;
            SetType(setType);
        }

        void SetType(int setType) {
            type = setType;
            var sp = WindowRegistry.FindSprite("icon_chat_emoji_" + type);
            if (sp != null) mImgIcon.sprite = sp;
            else Debug.LogWarning("[Clone chat] no sprite icon_chat_emoji_" + type);
        }

        public void Reset() { SetSelect(false); }
        /// <summary>
        /// SetInfo must run before any click, because mPanel is only set there. The panel is told
        /// first, then this item marks itself selected.
        /// </summary>
        void OnClickBtn() { mPanel.OnSelectBtnEmoji(type); SetSelect(true); }

        public void SetSelect(bool bSelect) {
            EnsureInit();
            mImgSelectBg.gameObject.SetActive(bSelect);
        }

        void OnDestroy() {
            var btn = GetComponent<Button>();
            if (btn != null) btn.onClick.RemoveListener(OnClickBtn);
        }
    }
}
