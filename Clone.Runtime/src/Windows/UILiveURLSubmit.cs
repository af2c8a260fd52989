/*
 * Handles a live window's two buttons: one posts the typed URL to the live-URL endpoint, the other
 * posts an end-live request. Both send through CloneApp.Send and pass the JSON answer to
 * OnResponse, which shows a translated success or failure toast. OnShow clears the input each time
 * the window is shown.
 */
using System.Collections.Generic;
using Newtonsoft.Json.Linq;
using TMPro;
using UnityEngine;

namespace Clone.Runtime.Windows
{
    /// <summary>
    /// Source: Assets/Scripts/Windows/UILiveURLSubmit.lua
    ///
    /// Submits a live stream URL or ends the live, and toasts the outcome.
    /// </summary>
    [PortOf("UILiveURLSubmit.lua")]
    [RequireComponent(typeof(LuaHost))]
    public class UILiveURLSubmit : MonoBehaviour, IWindowEvents, IClickHandler
    {
        /// <summary>
        /// Looked up through the LuaHost on every read instead of being cached.
        /// </summary>
        private TMP_InputField Input { get { return LuaHost.Of(this).Obj<TMP_InputField>("inputContent"); } }

        public void BeforeShow() { }
        public void OnShow() { TMP_InputField input = Input; if (input != null) { input.text = ""; } }
        public void BeforeHide() { }
        public void OnHide() { }

        public void OnButtonClick(string clicked, LuaHost target)
        {
            switch (clicked)
            {
                case "SendUrlClick": SendUrlClick(); break;
                case "OfflineLiveClick": OfflineLiveClick(); break;
            }
        }

        private void SendUrlClick()
        {
            TMP_InputField input = Input;
            string url = (input != null) ? input.text : "";
            // Empty or missing input shows a warning toast and sends nothing.
            if (string.IsNullOrEmpty(url))
            {
                Toast.Show(Lang.Tr("您输入的消息为空，无法发送"));
                return;
            }
            OnResponse(CloneApp.Send("live/updateLiveUrl.do",
                new Dictionary<string, string> { { "liveUrl", url } }), "上传成功", "上传失败");
        }

        private void OfflineLiveClick()
        {
            OnResponse(CloneApp.Send("live/offlineLive.do"), "已结束", "操作失败，请重试");
        }

        // Toasts the success or failure text; a failed answer is also passed to HttpResult.Ok.
        private static void OnResponse(JObject ans, string okKey, string failKey)
        {
            // Success needs a non-null answer whose return code is 0, so a null answer counts as a
            // failure.
            bool ok = (ans != null) && (CloneApp.Ret(ans) == 0);
            Toast.Show(Lang.Tr(ok ? okKey : failKey));
            if (!ok) { HttpResult.Ok(ans); }
        }

    }
}
