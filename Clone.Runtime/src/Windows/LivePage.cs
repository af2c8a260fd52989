using UnityEngine;

namespace Clone.Runtime.Windows
{
    /// <summary>Mirrors Lobby/Page/LivePage.lua — the lobby's embedded live
    /// html page (shown while liveData is set). The trigger mirrors
    /// LobbyCenter.UpdateLiveNewBtn (hall.Hall.liveData != null).</summary>
    [PortOf("LivePage.lua")]
    public class LivePage : MonoBehaviour
    {
        void OnEnable()
        {
            // Runs only when the hall carries liveData; otherwise enabling the page does nothing.
            if (CloneApp.Session?.Hall?["liveData"] == null)
                return;
            CloneApp.Note("LivePage -> OpenWebView(Live, webUrl + ?userId=" +
                (CloneApp.Session?.UserId ?? 0) + ")");
            Toast.NotInCloneYet("049 live page (web view)");
        }
    }
}
