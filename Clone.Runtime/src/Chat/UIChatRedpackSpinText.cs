/*
 * Shows queued red-packet notices one after another. Enabling the object takes the oldest notice
 * from the shared queue, removing it, and fills the avatar and the text from the sender's info. It
 * then waits for the animation clip length plus three seconds and takes the next notice, until the
 * queue is empty. At the end it invokes the completion callback, or hides itself if none is set.
 * Disabling drops the current notice, so clicks made afterwards do nothing.
 */
using System.Collections;
using System.Collections.Generic;
using Clone.Core.Chat;
using Clone.Core.Chat.Data;
using Clone.Runtime.Lobby;
using Clone.Runtime.Windows;
using RTLTMPro;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Avatar = Clone.Runtime.Lobby.Avatar;

namespace Clone.Runtime.Chat
{
    [PortOf("UIChatRedpackSpinText.lua")]
    [RequireComponent(typeof(LuaHost))]
    public class UIChatRedpackSpinText : MonoBehaviour, IClickHandler
    {
        RTLTextMeshPro mTxtContent;
        Avatar mAvatar;
        Animation mAni;

        /// <summary>
        /// This is the text template captured at Awake, so each later fill starts from the template
        /// rather than from the previous name.
        /// </summary>
        string mOriginalContent;
        ChatRedpackNoticeStruct mInfo;

        bool mInit;
        /// <summary>
        /// When set, this replaces the default behaviour of hiding on completion.
        /// </summary>
        System.Action mOnComplete;

        void EnsureInit()
        {
            if (mInit) return;
            mInit = true;
            var h = LuaHost.Of(this);
            mTxtContent = h.Obj<RTLTextMeshPro>("txtContent");
            mAvatar = h.Port<Avatar>("avatar");
            mAni = h.Obj<Animation>("ani");
        }

        public void SetActive(bool b) => gameObject.SetActive(b);
        public void SetOnComplete(System.Action onComplete) { mOnComplete = onComplete; }

        void Awake()
        {
            EnsureInit();
            // Capture the prefab Text's serialized string at Awake.
            mOriginalContent = mTxtContent != null
                ? (mTxtContent.OriginalText ?? mTxtContent.text)
                : "";
        }

        void OnEnable()
        {
            OnShow();
        }

        void OnDisable()
        {
            mInfo = null;
        }

        void OnComplete()
        {
            if (mOnComplete != null)
                mOnComplete();
            else
                SetActive(false);
        }

        static ChatRedpackNoticeStruct GetNoticeInfo()
        {
            var ctx = ChatContext.Current;
            if (ctx == null) return null;
            var notices = ctx.ChatData.redpackMgr.Notices;
            if (notices.Count == 0) return null;
            var info = notices[0];
            // Taking a notice removes it, so each notice is shown once. ChatWindow checks the same
            // queue's count when it decides whether to open the standalone window.
            notices.RemoveAt(0);
            return info;
        }

        void OnShow()
        {
            mInfo = GetNoticeInfo();
            // With an empty queue the object completes at once, so by default it hides again as
            // soon as it is enabled.
            if (mInfo == null)
            {
                OnComplete();
                return;
            }
            StartCoroutine(Show());
        }

        IEnumerator Show()
        {
            while (mInfo != null)
            {
                var playerInfo = ChatContext.Current.Players.GetInfo(mInfo.userId);
                // If the sender's info is missing, the avatar and text keep their previous
                // contents, but the wait still runs.
                if (playerInfo != null)
                {
                    mAvatar?.Set(playerInfo.avatarUrl, playerInfo.gender ?? 0, playerInfo.avatarFrameId ?? 0);
                    // The template's %s becomes {0}, filled with the abbreviated nickname.
                    mTxtContent.text = string.Format(mOriginalContent.Replace("%s", "{0}"), AbbrStr(playerInfo.nickName));
                }
                float duration = (mAni != null && mAni.clip != null) ? mAni.clip.length : 0f;
                // For a clip of 1.5 s the wait is 4.5 s. WaitForSeconds counts scaled time.
                yield return new WaitForSeconds(duration + 3f);
                mInfo = GetNoticeInfo();
            }
            OnComplete();
        }

        static string AbbrStr(string name)
        {
            if (string.IsNullOrEmpty(name)) return "";
            // For example, a 13-character nickname is cut to its first 10 characters.
            return name.Length <= 10 ? name : name.Substring(0, 10);
        }

        public void OnButtonClick(string clicked, LuaHost target)
        {
            switch (clicked)
            {
                case "OnClickGain":
                    if (!CloneApp.IsLive)
                        Toast.NotInCloneYet("red packet claim (reward grant disabled, D4)");
                    break;
                case "OnAvatarClick":
                    // Once the notices are exhausted or the object is disabled, mInfo is null and
                    // an avatar click does nothing.
                    if (mInfo != null)
                        UserInfoWindow.ShowUserInfoWindow(mInfo.userId);
                    break;
            }
        }
    }
}
