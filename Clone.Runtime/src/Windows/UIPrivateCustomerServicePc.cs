/*
 * Shows a private customer-service QR code on desktop. Each enable requests a sign from the
 * server, builds a URL from it, encodes that URL into a QR texture and starts a real-time
 * countdown. When the server-given lifetime runs out, the refresh button reappears, and clicking
 * it requests a new sign. In live mode the URL comes from PrivateServiceQr.QrText; otherwise
 * BuildQrUrl assembles it. The intro text has its %s replaced once with the app name from the
 * session's login parameters.
 */
using System;
using System.Collections;
using System.Globalization;
using Clone.Core;
using Clone.Core.App.Activity;
using Clone.Core.App.Engagement;
using Clone.Core.App.Qr;
using RTLTMPro;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Clone.Runtime.Windows
{
    /// <summary>
    /// 专属客服窗体 · Windows 端（源 <c>UIPrivateCustomerServicePc.lua</c>）。
    /// 二维码在端上算：模拟服不返图。
    /// </summary>
    [PortOf("UIPrivateCustomerServicePc.lua")]
    [RequireComponent(typeof(LuaHost))]
    public class UIPrivateCustomerServicePc : MonoBehaviour, IClickHandler
    {
        /// <summary> 模拟服路径下写进 userToken 的哨兵。 </summary>
        public const string MockUserToken = "MOCKTOKEN";
        public const string MockDomain = "https://mock.invalid/";
        public const int QrSize = 256;

        LuaHost mHost;
        TMP_Text mTxtAppContent;
        RawImage mImgQr;
        GameObject mRefreshBtn;

        string mSign;
        double mExpireTime;
        Coroutine mCountDown;
        /// <summary> 最近一次生成的二维码地址。 </summary>
        public string LastQrUrl { get; private set; }
        /// <summary>
        /// Guards SetAppText so the %s substitution runs only once per component.
        /// </summary>
        bool mTextSet;

        void EnsureInit()
        {
            if (mHost != null) return;
            mHost = LuaHost.Of(this);
            mTxtAppContent = mHost.Obj<TMP_Text>("txtAppContent");
            mImgQr = mHost.Obj<RawImage>("imgQr");
            mRefreshBtn = mHost.Go("goRefreshBtn");
        }

        void Start()
        {
            EnsureInit();
            SetAppText();
        }

        // 文案只换一次
        void SetAppText()
        {
            if (mTextSet || mTxtAppContent == null) return;
            mTextSet = true;
            // For an RTLTextMeshPro, OriginalText is read instead of text, which holds the
            // converted output.
            var raw = mTxtAppContent is RTLTextMeshPro rtl ? rtl.OriginalText : mTxtAppContent.text;
            var appName = (string)CloneApp.Session?.GameLogin?["gameControlParams"]?["privateCustomerServiceInfo"]?["appName"] ?? "";
            mTxtAppContent.text = (raw ?? "").Replace("%s", appName);
        }

        void OnEnable()
        {
            EnsureInit();
            // The refresh button stays visible until RefreshQr hides it, so it remains available
            // when the request fails.
            if (mRefreshBtn != null) mRefreshBtn.SetActive(true);
            PullSign();
        }

        void OnDisable()
        {
            if (mCountDown != null)
            {
                StopCoroutine(mCountDown);
                mCountDown = null;
            }
        }

        void PullSign()
        {
            var ret = CloneApp.Send("user/getPrivateCustomerServiceSign.do", auth: true);
            // On a null response or a non-zero ret code, HttpResult.Ok is still called with its
            // result unused. The previous sign, QR and countdown are left as they were.
            if (ret == null || CloneApp.Ret(ret) != 0) { HttpResult.Ok(ret); return; }
            var data = ret["data"] as Newtonsoft.Json.Linq.JObject;
            mSign = (string)data?["sign"] ?? "";
            // expireTime is added as seconds remaining: 300 at real time 1000 gives an expiry of
            // 1300. A missing value gives the current time, so the countdown ends at its first
            // check.
            mExpireTime = ((double?)data?["expireTime"] ?? 0d) + Time.realtimeSinceStartupAsDouble;
            RefreshQr();
        }

        void RefreshQr()
        {
            var url = CloneApp.IsLive
                ? PrivateServiceQr.QrText(LiveAccount.UrlOf, mSign)
                : BuildQrUrl(mSign, CloneApp.Session != null ? CloneApp.Session.UserId : 0L);
            LastQrUrl = url;
            if (mImgQr != null) mImgQr.texture = MakeTexture(QrEncoder.Encode(url));
            if (mRefreshBtn != null) mRefreshBtn.SetActive(false);
            // A running countdown is stopped first, so only one coroutine watches mExpireTime.
            if (mCountDown != null) StopCoroutine(mCountDown);
            mCountDown = StartCoroutine(CountDown());
        }

        public static string BuildQrUrl(string sign, long userId)
        {
            // Sign and user id are appended without URL escaping; the user id uses invariant
            // formatting.
            return MockDomain + "user/openPrivateCustomerService.do"
                + "?sign=" + sign
                + "&userId=" + userId.ToString(CultureInfo.InvariantCulture)
                + "&userToken=" + MockUserToken;
        }

        static Texture2D MakeTexture(QrEncoder.Symbol symbol)
        {
            // The texture takes its size from the rendered module array, indexed [row, column]
            // with row 0 at the top.
            var modules = QrEncoder.Render(symbol, QrSize, QrSize, 1);
            var height = modules.GetLength(0);
            var width = modules.GetLength(1);
            var tex = new Texture2D(width, height);
            var q = new Color32[width * height];
            for (var y = 0; y < height; y++)
            for (var x = 0; x < width; x++)
            {
                // Texture2D 行 0 在底部，二维码行 0 在顶部 → 翻转一次
                var dark = modules[height - 1 - y, x];
                // With height 256, texture row 0 takes module row 255.
                q[y * width + x] = dark ? new Color32(0, 0, 0, 255) : new Color32(255, 255, 255, 255);
            }
            tex.SetPixels32(q);
            // Apply uploads the pixel array; without it the assigned pixels would not be
            // displayed.
            tex.Apply();
            return tex;
        }

        IEnumerator CountDown()
        {
            var wait = new WaitForSecondsRealtime(1f);
            while (true)
            {
                // Expiry is checked before each one-second wait, so the button appears within
                // about a second of it.
                if (Time.realtimeSinceStartupAsDouble >= mExpireTime)
                {
                    if (mRefreshBtn != null) mRefreshBtn.SetActive(true);
                    break;
                }
                yield return wait;
            }
            // Clearing the handle tells OnDisable and RefreshQr that no countdown is running.
            mCountDown = null;
        }

        public void OnButtonClick(string clicked, LuaHost target)
        {
            if (clicked == "OnClickRefresh") OnClickRefresh();
        }

        public void OnClickRefresh()
        {
            EnsureInit();
            PullSign();
        }

        /// <summary> 过期时刻：response.expireTime + realtimeSinceStartup，单位秒。 </summary>
        public double ExpireTime => mExpireTime;
    }
}
