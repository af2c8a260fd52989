/*
 * Drives the chat window through its LuaHost: the child references are looked up once, by
 * whichever of Awake or a public method runs first. Start subscribes to page switches, marks the
 * window ready and runs OnShow itself, because any OnShow call made before Start returns without
 * doing anything. OnShow subscribes to red-packet notices, opens the current page, resets the
 * emoji and record widgets, and swaps the standalone spin-text window for the embedded one. OnHide
 * undoes this: it clears the private target and the channel, unsubscribes, and passes any queued
 * notices on to the standalone window. Button names are routed through OnButtonClick.
 */
using Clone.Core.Chat;
using Clone.Core.Chat.Data;
using Clone.Core.Chat.Messages;
using Clone.Runtime.Windows;
using RTLTMPro;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Clone.Runtime.Chat
{
    [PortOf("ChatWindow.lua")]
    [RequireComponent(typeof(LuaHost))]
    public class ChatWindow : MonoBehaviour, IWindowEvents, IClickHandler
    {
        ChatToggleMgr mToggleMgr;
        ChatContentUnRead mBtnToEnd;
        TMP_InputField mInputContent;
        RectTransform mRtInputContent;
        RectTransform mRtBtnEmoji;

        ChatEmojiPanel mChatEmojiPanel;
        GameObject mGoRecordBg;
        GameObject mGoBtnRecord;
        GameObject mGoBtnRedpack;
        UIChatRedpackSpinText mRedpackSpin;
        /// <summary>
        /// mInit lets EnsureInit run its lookups only once. mIsReady stays false until Start. The
        /// two subscription flags keep each callback from being added twice and record whether
        /// there is anything to remove.
        /// </summary>
        bool mInit;
        bool mIsReady;
        bool mSubscribedSwitch;
        bool mSubscribedNotice;

        /// <summary>
        /// The flag is set before the lookups, so a second call returns at once even if a lookup
        /// came back null.
        /// </summary>
        void EnsureInit()
        {
            if (mInit) return;
            mInit = true;
            var h = LuaHost.Of(this);
            mToggleMgr = h.Port<ChatToggleMgr>("toggleMgr");
            mBtnToEnd = h.Port<ChatContentUnRead>("btnToEnd");
            mInputContent = h.Obj<TMP_InputField>("inputContent");
            mRtInputContent = h.Obj<RectTransform>("rtInputContent");
            mChatEmojiPanel = h.Port<ChatEmojiPanel>("chatEmojiPanel");
            mGoRecordBg = h.Go("goRecordBg");
            mGoBtnRecord = h.Go("goBtnRecord");
            mRtBtnEmoji = h.Obj<RectTransform>("rtBtnEmoji");
            mGoBtnRedpack = h.Go("goBtnRedpack");
            mRedpackSpin = h.Port<UIChatRedpackSpinText>("redpackSpin");
        }

        void Awake()
        {
            EnsureInit();
        }

        static ChatContext Ctx => ChatContext.Current;

        /// <summary>
        /// Window policy check for the chat window (private-domain flag of the
        /// current session).
        /// </summary>
        public static bool ShowPrecondition()
        {
            // With no session, the flag passed to the policy is false.
            return ChatWindowRules.MayShow("ChatWindow", CloneApp.Session != null && CloneApp.Session.OpenPrivateDomain);
        }

        /// <summary>
        /// Policy check, then Show. Returns false (nothing shown) when there is
        /// no window system or the window is not in the registry.
        /// </summary>
        public static bool Open()
        {
            if (!ShowPrecondition()) return false;
            var windows = WindowSystem.Current;
            // Both the window system and the registry entry are required, so a call with no window
            // system does nothing and returns false.
            if (windows == null || !WindowRegistry.Has("ChatWindow")) return false;
            windows.Show("ChatWindow");
            return true;
        }

        public void SetEmojiAction(bool bActive)
        {
            EnsureInit();
            if (bActive)
                mChatEmojiPanel.Show();
            else
                mChatEmojiPanel.Hide();
        }

        public void ClearInputContent()
        {
            EnsureInit();
            mInputContent.text = "";
        }

        void Start()
        {
            EnsureInit();
            // When no chat context exists, nothing is subscribed, and OnDestroy then skips the
            // removal because the flag is still false.
            if (Ctx != null && !mSubscribedSwitch)
            {
                Ctx.ChatData.onSwitchPageWindow.AddLuaCB(OnSwitchPageWindow);
                mSubscribedSwitch = true;
            }
            mIsReady = true;
            // This replays the show that the window system may have requested before the window
            // was ready.
            OnShow();
        }

        void OnDestroy()
        {
            if (Ctx != null && mSubscribedSwitch)
                Ctx.ChatData.onSwitchPageWindow.RemoveLuaCB(OnSwitchPageWindow);
            mSubscribedSwitch = false;
        }

        public void BeforeShow()
        {
        }

        public void OnShow()
        {
            if (!mIsReady) return;
            EnsureInit();
            // OnShow can run more than once between hides. The flag keeps OnAddNotice from being
            // bound twice, and OnHide clears it.
            if (!mSubscribedNotice)
            {
                Ctx.ChatData.redpackMgr.onAddNotice.AddLuaCB(OnAddNotice);
                mSubscribedNotice = true;
            }
            mToggleMgr.OpenPage();
            mBtnToEnd.Hide();
            SetEmojiAction(false);
            mGoRecordBg.SetActive(false);
            // The standalone spin-text window is hidden while the chat shows its own.
            var ws = WindowSystem.Current;
            if (ws != null) ws.UI.HideWindow("UIChatRedpackSpinTextWindow", true);
            // The embedded spin text is enabled on every show. Its OnEnable then pulls the next
            // queued notice.
            mRedpackSpin.SetActive(true);
        }

        public void BeforeHide()
        {
        }

        public void OnHide()
        {
            var chatData = Ctx?.ChatData;
            if (chatData != null)
            {
                chatData.GetPrivateData().ClearCurPrivateId();
                // OnSwitchPageWindow returns early for Invalid, so this reset never changes the
                // input layout.
                chatData.SetCurWindowChannel((int)Chat_EChatChannel.Invalid);
                chatData.redpackMgr.onAddNotice.RemoveLuaCB(OnAddNotice);
                mSubscribedNotice = false;
                // Notices still queued when the chat closes are handed to the standalone window,
                // so they go on showing outside the chat.
                if (chatData.redpackMgr.Notices.Count > 0 && WindowRegistry.Has("UIChatRedpackSpinTextWindow") && WindowSystem.Current != null)
                    WindowSystem.Current.Show("UIChatRedpackSpinTextWindow");
            }
            var ws = WindowSystem.Current;
            if (ws != null)
            {
                ws.UI.HideWindow("UISendRedpackWindow", true);
                ws.UI.HideWindow("UIRedpackDetailsWindow", true);
                ws.UI.HideWindow("UIRedpackRuleWindow", true);
            }
        }

        public void OnButtonClick(string clicked, LuaHost target)
        {
            // Unknown button names fall through and are ignored.
            switch (clicked)
            {
                case "OnClickClose":
                    GetComponent<WindowHost>()?.Hide();
                    break;
                case "OnClickSend":
                    OnClickSend();
                    break;
                case "OnClickEmoji":
                    OnClickEmoji();
                    break;
                case "OnClickRedpack":
                    OnClickRedpack();
                    break;
            }
        }

        void OnClickSend()
        {
            // The text is cleared only when SendChatMsg returns true, so a rejected message stays
            // in the input field.
            if (Ctx.ChatData.SendChatMsg(Chat_EChatMsgType.Word, mInputContent.text))
                ClearInputContent();
        }

        void OnClickEmoji()
        {
            var panel = mChatEmojiPanel.gameObject;
            bool active = panel.activeSelf;
            // This toggles on the panel's own active flag. A panel that is inactive but has an
            // inactive parent is still treated as hidden.
            SetEmojiAction(!active);
        }

        void OnClickRedpack()
        {
            if (!CloneApp.IsLive)
                Toast.NotInCloneYet("UISendRedpackWindow (red packets: gold moves, not built)");
            // else: missing prefab -> no-op.
        }

        void OnSwitchPageWindow(int channel)
        {
            // Unity's null check catches a callback that fires after the component is destroyed.
            if (this == null) return;
            if (channel == (int)Chat_EChatChannel.Invalid) return;
            EnsureInit();
            mGoBtnRedpack.SetActive(ChatWindowRules.RedpackButtonVisible(channel, CloneApp.IsLive));
            // Every page switch resets the input row to the layout without recording.
            SwitchRecordState(false);
        }

        void SwitchRecordState(bool b)
        {
            // sizeDelta and localPosition return struct copies, so each one is read, changed and
            // then assigned back. Without the assignments the widths and positions would not
            // change.
            var layout = ChatWindowRules.InputLayout(b);
            var sd = mRtInputContent.sizeDelta;
            var posBtn = mRtBtnEmoji.localPosition;
            var redpackT = mGoBtnRedpack.transform;
            var posRec = redpackT.localPosition;
            sd.x = (float)layout.InputWidth;
            posBtn.x = (float)layout.EmojiX;
            posRec.x = (float)layout.RedpackX;
            mGoBtnRecord.SetActive(layout.RecordButtonVisible);
            mRtBtnEmoji.localPosition = posBtn;
            mRtInputContent.sizeDelta = sd;
            redpackT.localPosition = posRec;
        }

        // Shows the redpack spin text when it is not already shown. Bound in
        // OnShow and unbound in OnHide; guarded for the destroyed-component case.
        void OnAddNotice()
        {
            if (this == null) return;
            if (!mRedpackSpin.gameObject.activeInHierarchy)
                mRedpackSpin.SetActive(true);
        }
    }
}
