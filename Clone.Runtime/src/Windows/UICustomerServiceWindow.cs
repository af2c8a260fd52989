/*
 * Each time the window is shown, it picks an ID for the player and writes it into the window's ID
 * text. The upload button then reuses that same ID, so OnShow must run before an upload; until
 * then mId stays zero. Uploading runs as a coroutine that logs a note, waits one frame and shows a
 * toast.
 */
using System.Collections;
using System.Globalization;
using Clone.Core.App.Clock;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace Clone.Runtime.Windows
{
    /// <summary>
    /// Port of UICustomerServiceWindow. Shows the player's ID, which comes from the session in
    /// the lobby or a game scene and is otherwise built from the current server time.
    /// </summary>
    [PortOf("UICustomerServiceWindow.lua")]
    [RequireComponent(typeof(LuaHost))]
    public class UICustomerServiceWindow : MonoBehaviour, IWindowEvents, IClickHandler
    {
        public const bool TempMockUploadOk = true;

        long mId;

        /// <inheritdoc/>
        public long Id => mId;

        /// <inheritdoc/>
        public void BeforeShow()
        {
        }

        /// <inheritdoc/>
        public void OnShow()
        {
            string sceneName = SceneManager.GetActiveScene().name;
            if ((sceneName == "LobbyScene" || SceneFlow.IsGameScene(sceneName))
                && CloneApp.Session != null)
                mId = CloneApp.Session.UserId;
            else
                mId = TempServerNow() * 1000L + Random.Range(1, 1000);

            TMP_Text idText = LuaHost.Of(this, null).Obj<TMP_Text>("IDTxt");
            // If the text object is missing, only the display is skipped; mId is still set for
            // later uploads.
            if (idText != null)
                idText.text = mId.ToString(CultureInfo.InvariantCulture) + ":ID";
        }

        static long TempServerNow()
        {
            return ServerTime.FloorSeconds(CloneApp.Clock);
        }

        /// <inheritdoc/>
        public void BeforeHide()
        {
        }

        /// <inheritdoc/>
        public void OnHide()
        {
        }

        /// <inheritdoc/>
        public void OnButtonClick(string clicked, LuaHost target)
        {
            // Any other button name falls through and does nothing.
            switch (clicked)
            {
                case "BtnUpload":
                    UploadLog();
                    break;
                case "BtnService":
                    Toast.NotInCloneYet("customer service web chat (external page, never opened)");
                    break;
            }
        }

        void UploadLog()
        {
            // For example, an mId of 42 gives client_log/42.txt.
            string fileName = "client_log/" + mId.ToString(CultureInfo.InvariantCulture) + ".txt";
            StartCoroutine(Upload(fileName));
        }

        IEnumerator Upload(string fileName)
        {
            CloneApp.Note("086 upload (mock, nothing sent): " + fileName);
            yield return null;
            // Unity reports a destroyed component as null, so a window destroyed during the
            // one-frame wait shows no toast.
            if (this == null)
                yield break;

            Toast.Show(Lang.Tr("上传成功"));
        }
    }
}
