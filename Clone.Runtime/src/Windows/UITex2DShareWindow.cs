/*
 * Captures the screen into a RawImage when the window shows, then offers the capture for sharing.
 * SetInfo stores the file prefix, the JPG settings and a pre and post action. The pre action runs
 * just before capture; the post action runs after a capture, on hide, or when SetInfo replaces it,
 * and each is cleared once it has run. The world and friend buttons pass the chat share parameters
 * to the chat client, with world sends throttled by a cooldown. The app buttons only encode the
 * capture to measure its JPG size, store the request in LastAppShare and show a toast.
 */
using System;
using System.Collections;
using System.Globalization;
using Clone.Core.App.Windows;
using Clone.Core.Chat;
using Clone.Core.Chat.Data;
using Clone.Core.Chat.Messages;
using Clone.Runtime.Chat;
using UnityEngine;
using UnityEngine.UI;

namespace Clone.Runtime.Windows
{
    /// <summary>
    /// Screenshot share window, ported from Views/Shared/UITex2DShareWindow.lua.
    /// On show it captures the screen through the window camera into a
    /// RawImage; the capture can be sent to the world chat or to a friend.
    /// The external app buttons only record the request and show a toast.
    /// </summary>
    [PortOf("UITex2DShareWindow.lua")]
    [RequireComponent(typeof(LuaHost))]
    public class UITex2DShareWindow : MonoBehaviour, IWindowEvents, IClickHandler
    {
        /// <summary>
        /// Prefix set by ShowAMatchShare; ShareByAppType refuses to run while no prefix is set.
        /// </summary>
        public const string PrefixRankMatchAllServerShare = "rank_match_all_server";

        public const string PrefixZeusSlotWinShare = "zeus_slot_win_share";

        // app types of the native share picker
        public const int AppFacebook = 1;
        public const int AppWhatsApp = 2;
        public const int AppTelegram = 3;
        public const int AppMessenger = 4;

        /// <summary>
        /// The last external app share request.
        /// </summary>
        public static AppShareRequest? LastAppShare
        {
            // Static, so it is shared by all instances; each app share overwrites it, and it is
            // null until the first one.
            get;
            private set;
        }

        // the RawImage carrying the captured texture
        RawImage mRawImage;
        // share file name prefix (eg :「rank_match_all_server」)
        string mSharePrefix;
        // actions before and after capture
        Action mPreWork;
        Action mPostWork;

        /// <summary>
        /// Set through SetChatShareParam. BtnWorld requires it to be non-null, while BtnFriend
        /// passes it on even when null.
        /// </summary>
        ChatTxtPicShareParams mChatShareParam;

        /// <summary>
        /// SetInfo resets these defaults when its arguments are null; both values are passed to
        /// ImageCapturer.GetJPGByTex2D.
        /// </summary>
        int mJpgQuality = 75;
        float mBet = 0.5f;

        // World channel send throttle
        readonly ShareChatCooldown mCooldown = new ShareChatCooldown();

        /// <summary>
        /// Resolves the raw image on demand, so it also works before the window is shown; it
        /// returns null when there is no raw image or nothing has been captured yet.
        /// </summary>
        public Texture RawTexture
        {
            get
            {
                EnsureInit();
                return mRawImage != null ? mRawImage.texture : null;
            }
        }

        public ChatTxtPicShareParams ChatShareParam
        {
            get
            {
                return mChatShareParam;
            }
        }

        /// <summary>
        /// Looks up "rawImage" only while the field is null, so a missing node is searched for
        /// again on every call.
        /// </summary>
        protected void EnsureInit()
        {
            if (mRawImage == null)
            {
                mRawImage = LuaHost.Of(this).Obj<RawImage>("rawImage");
            }
        }

        /// <summary>
        /// Shows the share window for the match game achievement with the
        /// rank match prefix and its chat share parameters. Returns whether
        /// the window was shown.
        /// </summary>
        public static bool ShowAMatchShare(long historyAward)
        {
            WindowSystem ws = WindowSystem.Current;
            if (ws == null || !WindowRegistry.Has(nameof(UITex2DShareWindow)))
            {
                return false;
            }
            // The callback runs with the window once it is shown and does nothing if the view is
            // not a WindowHost carrying this component. The method returns true once the show is
            // requested, whether or not the callback has run.
            ws.UI.ShowWindow(nameof(UITex2DShareWindow), delegate (BaseWindow w)
            {
                UITex2DShareWindow window = (w.View as WindowHost)
                    ?.GetComponent<UITex2DShareWindow>();
                if (window == null)
                {
                    return;
                }
                // No pre or post work; a null quality falls back to 75, and 0.8 is passed as bet.
                window.SetInfo(PrefixRankMatchAllServerShare, null, null, null, 0.8f);
                window.SetChatShareParam(ChatTxtPicShareParams.FromAMatchGame(
                    historyAward, Lang.Tr));
            });
            return true;
        }

        /// <summary>
        /// Lua SetInfo.
        /// </summary>
        public void SetInfo(string prefix, Action preWork, Action postWork, int? jpgQuality, float? bet)
        {
            // A null quality or bet falls back to 75 or 0.5; any earlier pre work is replaced
            // without being run.
            mSharePrefix = prefix;
            mJpgQuality = jpgQuality ?? 75;
            mBet = bet ?? 0.5f;
            mPreWork = preWork;

            // discard any leftover pending post work from before
            ExecutePostWork();
            // ExecutePostWork above runs and clears any earlier post work before the new one is
            // stored.
            mPostWork = postWork;
        }

        public void SetChatShareParam(ChatTxtPicShareParams param)
        {
            mChatShareParam = param;
        }

        public virtual void BeforeShow()
        {
        }

        public virtual void OnShow()
        {
            Sound.Play("Report_Cam");
            // The capture runs as a coroutine because it has to wait for the end of the frame.
            StartCoroutine(SetTex2D());
        }

        public virtual void BeforeHide()
        {
        }

        public virtual void OnHide()
        {
            // Runs any post work still pending, for example when the capture stopped early because
            // there was no camera.
            ExecutePostWork();
        }

        IEnumerator SetTex2D()
        {
            EnsureInit();
            ExecutePreWork();

            UITouchFeedbackWindow.HideClickEff();
            // The previous capture texture is destroyed before the new one replaces it.
            if (mRawImage != null && mRawImage.texture != null)
            {
                Destroy(mRawImage.texture);
            }

            WindowSystem ws = WindowSystem.Current;
            Camera cam = ws != null ? ws.windowCamera : null;
            // When there is no camera, the pre work has already run, and the post work stays
            // pending until OnHide or the next SetInfo.
            if (cam == null)
            {
                Debug.LogError("[Clone share] no window camera");
                yield break;
            }

            // the window camera is switched off for the captured frame
            cam.enabled = false;
            yield return new WaitForEndOfFrame();

            // the window's own sorter is culled so the window does not land in
            // its own screenshot
            WindowHost host = GetComponent<WindowHost>();
            WindowChildSorter sorter = host != null && host.Model != null ? host.Model.RootSorter : null;
            // The sorter's culled state is remembered so the restore below puts it back as it was,
            // rather than always unculling it.
            bool wasCulled = sorter != null && sorter.IsCulled;
            if (sorter != null)
            {
                sorter.Cull(true);
            }

            // Captures the full screen in pixels as RGB24, with no alpha channel.
            UnityEngine.Rect captureRect = new UnityEngine.Rect(0, 0, Screen.width, Screen.height);
            Texture2D tex = ImageCapturer.GetTex2DByCam(cam, captureRect, null, TextureFormat.RGB24);

            if (mRawImage != null)
            {
                mRawImage.texture = tex;
            }
            if (sorter != null)
            {
                sorter.Cull(wasCulled);
            }
            // The camera is re-enabled and the post work run only on the path where a capture was
            // taken.
            cam.enabled = true;
            ExecutePostWork();
        }

        /// <summary>
        /// Shows a texture supplied from outside. The previous texture is destroyed unless it is
        /// the same object, and a null texture or a missing image is ignored.
        /// </summary>
        public void SetOutTex2D(Texture2D tex)
        {
            EnsureInit();
            if (tex == null || mRawImage == null)
            {
                return;
            }
            if (mRawImage.texture != null && mRawImage.texture != tex)
            {
                Destroy(mRawImage.texture);
            }
            mRawImage.texture = tex;
        }

        /// <summary>
        /// The action is run and then cleared, so a second call does nothing; if the action throws,
        /// the field stays set.
        /// </summary>
        void ExecutePreWork()
        {
            Action work = mPreWork;
            if (work == null)
            {
                return;
            }
            work();
            mPreWork = null;
        }

        void ExecutePostWork()
        {
            Action work = mPostWork;
            if (work == null)
            {
                return;
            }
            work();
            mPostWork = null;
        }

        /// <summary>
        /// The file name is the user id (or "0" without a session), an underscore, the UTC time as
        /// yyyyMMddHHmmss, and ".jpg". jpgBytes stays 0 when the image holds no Texture2D.
        /// </summary>
        protected virtual void ShareByAppType(int appType)
        {
            if (string.IsNullOrEmpty(mSharePrefix))
            {
                Debug.LogError("[Clone share] No Valid Share Prefix");
                return;
            }

            string uid = CloneApp.Session != null ? CloneApp.Session.UserId.ToString(CultureInfo.InvariantCulture) : "0";
            string picFileName = uid + "_" + DateTime.UtcNow.ToString("yyyyMMddHHmmss", CultureInfo.InvariantCulture) + ".jpg";

            EnsureInit();
            int jpgBytes = 0;
            if (mRawImage != null)
            {
                Texture2D tex = mRawImage.texture as Texture2D;
                if (tex != null)
                {
                    // The JPG is encoded only to record its length in the request.
                    jpgBytes = ImageCapturer.GetJPGByTex2D(tex, mJpgQuality, mBet).Length;
                }
            }
            LastAppShare = new AppShareRequest
            {
                appType = appType,
                prefix = mSharePrefix,
                fileName = picFileName,
                quality = mJpgQuality,
                bet = mBet,
                jpgBytes = jpgBytes,
            };
            Toast.Show("share to " + AppName(appType) + ": upload and external app (D4: not in the clone)");
        }

        /// <summary>
        /// Unknown app types are named "app" plus the number, so 7 gives "app 7".
        /// </summary>
        static string AppName(int appType)
        {
            switch (appType)
            {
                case AppMessenger: return "Messenger";
                case AppTelegram: return "Telegram";
                case AppWhatsApp: return "WhatsApp";
                case AppFacebook: return "Facebook";
                default: return "app " + appType.ToString(CultureInfo.InvariantCulture);
            }
        }

        /// <summary>
        /// Button names not listed here are ignored.
        /// </summary>
        public virtual void OnButtonClick(string clicked, LuaHost target)
        {
            switch (clicked)
            {
                case "BtnFB":
                    ShareByAppType(AppFacebook);
                    break;
                case "BtnWhatsApp":
                    ShareByAppType(AppWhatsApp);
                    break;
                case "BtnTelegram":
                    ShareByAppType(AppTelegram);
                    break;
                case "BtnMessenger":
                    ShareByAppType(AppMessenger);
                    break;
                case "BtnFriend":
                    BtnFriend();
                    break;
                case "BtnWorld":
                    BtnWorld();
                    break;
            }
        }

        public void BtnFriend()
        {
            ChatSocketClient.EnsureStarted().Friends.ShowMainWindow(3, mChatShareParam);
        }

        /// <summary>
        /// Returns false when the parameters are missing, when the cooldown blocks the send, or
        /// when the send fails. The cooldown is refreshed only after a successful send, so a failed
        /// send does not start a new wait; it uses realtime, so time scale has no effect on it.
        /// </summary>
        public bool BtnWorld()
        {
            if (mChatShareParam == null)
            {
                Debug.LogError("[Clone share] mChatShareParam nil");
                return false;
            }
            ChatContext chatContext = ChatSocketClient.EnsureStarted();
            if (!mCooldown.Check(Time.realtimeSinceStartupAsDouble))
            {
                chatContext.Host.ShowTips(Lang.Tr("您发送消息太频繁了"));
                return false;
            }

            // The parameters are serialised with ToString and sent on the World channel, with 0L
            // as the last argument.
            bool sendSuccess = TxtPicShare.SendTxtPicShare(chatContext, mChatShareParam.ToString(), Chat_EChatChannel.World, 0L);
            if (sendSuccess)
            {
                mCooldown.Refresh(Time.realtimeSinceStartupAsDouble);
            }
            return sendSuccess;
        }

        /// <summary>
        /// One external app share request: app, prefix, file name, JPG
        /// settings and the encoded size of the capture.
        /// </summary>
        public struct AppShareRequest
        {
            public int appType;
            public string prefix;
            public string fileName;
            public int quality;
            public float bet;
            public int jpgBytes;
        }
    }
}
