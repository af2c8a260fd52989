using System;
using System.Globalization;
using Clone.Core.App;
using Clone.Core.Chat.Data;
using Newtonsoft.Json.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Clone.Runtime.Windows
{
    /// <summary>Port of UIUploadInternetCafeGPSWindow.lua. Upload location info window.
    /// Flow: "输入一级代理ID" → check the ID → "获取位置信息" → locate
    /// via the device (reported asynchronously through
    /// OnGetLocationInfo) → "上传" → upload the location with that ID.</summary>
    [PortOf("UIUploadInternetCafeGPSWindow.lua")]
    [RequireComponent(typeof(LuaHost))]
    public class UIUploadInternetCafeGPSWindow : MonoBehaviour, IWindowEvents, IClickHandler
    {
        public const string WindowName = "UIUploadInternetCafeGPSWindow";

        /// <summary>The device's GPS, asynchronously: it is given a callback
        /// that receives the fix. Without a provider no location is requested.</summary>
        public static Action<Action<GpsInfo>> LocationProvider;

        // The decimal input goes to the backend as an int: a valid partner / promoter id.
        const double MaxInt32 = 2147483647.0;
        /// <summary>
        /// Valid ids lie in 500000000..2147483647, so the value still fits an int when sent to the
        /// server.
        /// </summary>
        const double MinAgentId = 500000000.0;

        LuaHost mHost;
        GameObject mBtnGet;      // "获取位置信息"
        GameObject mBtnGetting;  // "获取中…" (disabled)
        GameObject mBtnSubmit;   // "上传"
        TMP_InputField mInput;
        double mLatitude, mLongitude, mAltitude;
        bool mWaitingLocation;   // a request is pending; drops a stale reply
        /// <summary>
        /// Each location request captures this value; a reply only counts when the value is still
        /// the same, so a fix for an earlier showing is ignored.
        /// </summary>
        int mLocationToken;      // bumps on show/open so an old reply is dropped

        void EnsureInit()
        {
            if (mHost != null) return;
            mHost = LuaHost.Of(this);
            mBtnGet = mHost.Go("btnGetObj");
            mBtnGetting = mHost.Go("btnGettingObj");
            mBtnSubmit = mHost.Go("btnSubmitObj");
            mInput = mHost.Obj<TMP_InputField>("inputID");
        }

        /// <summary>Opener switchable: false hides the button. Defaults false until
        /// the game-login config arrives.</summary>
        public static bool OpenerVisible()
        {
            var ans = CloneApp.Session?.GameLogin;
            return ans?["gameControlParams"]?["openUploadPartnerLocation"]?.Value<bool>() ?? false;
        }

        /// <summary>Show this window; false when it is not imported.</summary>
        public static bool Show()
        {
            var ws = WindowSystem.Current;
            if (ws == null || !WindowRegistry.Has(WindowName)) return false;
            ws.Show(WindowName);
            return true;
        }

        public void BeforeShow() { }

        /// <summary>OnShow(): blank input, the "Get" button showing.</summary>
        public void OnShow()
        {
            EnsureInit();
            SetActive(mBtnGet, true);
            SetActive(mBtnGetting, false);
            SetActive(mBtnSubmit, false);
            if (mInput != null) { mInput.text = ""; mInput.interactable = true; }
            mLatitude = 0; mLongitude = 0; mAltitude = 0;
            mWaitingLocation = false;
            // Bumping the token here drops any fix requested during a previous showing.
            mLocationToken++;
        }

        public void BeforeHide() { }

        /// <summary>OnHide(): forget a pending location fix.</summary>
        public void OnHide() { mWaitingLocation = false; mLocationToken++; }

        static void SetActive(GameObject go, bool on)
        {
            if (go != null) go.SetActive(on);
        }

        /// <summary>Host button click ("BtnGet"/"BtnSubmit").</summary>
        public void OnButtonClick(string clicked, LuaHost target)
        {
            if (clicked == "BtnGet") BtnGet(); else if (clicked == "BtnSubmit") BtnSubmit();
        }

        /// <summary>Number(text): the agent-id field is numeric.</summary>
        internal static double? ToNumber(string text)
        {
            if (text == null) return null;
            string t = text.Trim();
            if (t.Length == 0) return null;
            // hex integer, like Lua's Number
            if (t.StartsWith("0x", StringComparison.OrdinalIgnoreCase) || t.StartsWith("-0x", StringComparison.OrdinalIgnoreCase))
            {
                // The sign is taken off before hex parsing, so "-0x10" gives -16.
                bool neg = t[0] == '-';
                string digits = t.Substring(neg ? 3 : 2);
                // AllowHexSpecifier takes bare hex digits only, so the "0x" prefix has to be cut
                // off first; an empty or bad digit string returns null.
                if (long.TryParse(digits, NumberStyles.AllowHexSpecifier, CultureInfo.InvariantCulture, out var hex))
                    return neg ? -hex : (double)hex;
                return null;
            }
            // Lua's Number recognises none of these
            if (t.EndsWith("f", StringComparison.OrdinalIgnoreCase) || t.EndsWith("d", StringComparison.OrdinalIgnoreCase) ||
                t.Contains(",") || t.IndexOf("inf", StringComparison.OrdinalIgnoreCase) >= 0 ||
                t.IndexOf("nan", StringComparison.OrdinalIgnoreCase) >= 0)
                return null;
            if (double.TryParse(t, NumberStyles.Float, CultureInfo.InvariantCulture, out var d))
                return d;
            return null;
        }

        /// <summary>BtnGet: validate the id, then ask the server.</summary>
        void BtnGet()
        {
            EnsureInit();
            double? id = ToNumber(mInput != null ? mInput.text : "");
            // A null result, or a value outside the agent-id range, stops the request before
            // anything is sent.
            if (id == null || id.Value < MinAgentId || id.Value > MaxInt32)
            {
                Tip(Lang.Tr("输入内容不合法"));
                return;
            }
            var ans = CloneApp.Send("gamePartner/checkCanUploadPartnerLocationInfo.do", Query(id.Value), true);
            bool success = IsOk(ans);
            OnCheckRes(success);
            // A failed reply goes on to HttpResult.Ok, which gets to report the failure.
            if (!success) HttpResult.Ok(ans);
        }

        /// <summary>OnReqCheckUploadPartnerLocationInfo(): on success, start
        /// locating and show "Getting…". A failed check changes nothing here.</summary>
        void OnCheckRes(bool success)
        {
            if (!success) return;
            // The id is locked while a location is pending, so the uploaded id stays the one that
            // was checked.
            if (mInput != null) mInput.interactable = false;
            SetActive(mBtnGet, false);
            SetActive(mBtnGetting, true);
            mWaitingLocation = true;
            int token = ++mLocationToken;   // a later show invalidates this
            var provider = LocationProvider;
            if (provider != null)
                provider(info => { if (this != null && token == mLocationToken) OnGetLocationInfo(info); });
        }

        /// <summary>OnGetLocationInfo(ret, lat, lon, alt), fired when the
        /// device reports a fix. ret != 0 failed (alert + restore "Get"), 0 success
        /// (store it, switch to the "Upload" button).</summary>
        public void OnGetLocationInfo(GpsInfo info)
        {
            EnsureInit();
            // Clearing the flag before handling means a second reply to the same request is
            // ignored.
            if (!mWaitingLocation) return;   // no request is pending
            mWaitingLocation = false;
            if (info.ret != 0)
            {
                WindowApi.ShowCloseAlert(Lang.Tr("获取失败，请重新获取"), () => { }, null);
                // The id field stays locked after a failed fix; only "Get" comes back.
                SetActive(mBtnGetting, false);
                SetActive(mBtnGet, true);
                return;
            }
            Tip(Lang.Tr("获取成功"));
            mLatitude = info.latitude; mLongitude = info.longitude; mAltitude = info.altitude;
            SetActive(mBtnGetting, false);
            SetActive(mBtnSubmit, true);
        }

        /// <summary>BtnSubmit: upload the stored location with the validated id.</summary>
        void BtnSubmit()
        {
            EnsureInit();
            double? id = ToNumber(mInput != null ? mInput.text : "");
            // Only the lower bound is checked again here; the id was locked after the range check
            // in BtnGet.
            if (id == null || id.Value < MinAgentId) { Tip(Lang.Tr("输入内容不合法")); return; }
            var query = Query(id.Value);
            // "R" keeps enough digits for the text to read back as the same double.
            query["latitude"] = mLatitude.ToString("R", CultureInfo.InvariantCulture);
            query["longitude"] = mLongitude.ToString("R", CultureInfo.InvariantCulture);
            query["altitude"] = mAltitude.ToString("R", CultureInfo.InvariantCulture);
            var ans = CloneApp.Send("gamePartner/uploadPartnerLocationInfo.do", query, true);
            bool success = IsOk(ans);
            OnSubmitRes(success);
            if (!success) HttpResult.Ok(ans);
        }

        /// <summary>OnReqUploadPartnerLocationInfo(): re-enable the input; success
        /// toast + close, failure back to the "Get" state.</summary>
        void OnSubmitRes(bool success)
        {
            // The input is unlocked whether the upload succeeded or failed.
            if (mInput != null) mInput.interactable = true;
            if (success)
            {
                Tip(Lang.Tr("上传成功"));
                WindowSystem.Current?.Hide(WindowName);
            }
            else
            {
                SetActive(mBtnGet, true);
                SetActive(mBtnSubmit, false);
            }
        }

        /// <summary>
        /// A whole id is sent with no decimal part, e.g. 500000001.0 becomes "500000001"; any other
        /// value keeps its round-trip text.
        /// </summary>
        static System.Collections.Generic.Dictionary<string, string> Query(double id) =>
            new System.Collections.Generic.Dictionary<string, string>
            {
                ["partnerUserId"] = id == Math.Floor(id)
                    ? ((long)id).ToString(CultureInfo.InvariantCulture)      // whole number
                    : id.ToString("R", CultureInfo.InvariantCulture)
            };

        // Reads the node's ret
        static bool IsOk(JObject ans)
        { return ans != null && CloneApp.Ret(ans) == 0; }

        /// <summary>
        /// The toast is used only when the tips window could not show the text.
        /// </summary>
        static void Tip(string text) { if (!WindowApi.ShowTips(text)) Toast.Show(text); }
    }
}
