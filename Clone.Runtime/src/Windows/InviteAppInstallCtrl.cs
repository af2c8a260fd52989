using UnityEngine;

namespace Clone.Runtime.Windows
{
    /// <summary>Mirrors Lobby/InviteAppInstallCtrl.lua (invite landing page).
    ///
    /// The Windows build hides every download button and the Facebook one.</summary>
    [PortOf("InviteAppInstallCtrl.lua")]
    [RequireComponent(typeof(LuaHost))]
    public class InviteAppInstallCtrl : MonoBehaviour
    {
        const bool IsWindows = true; // the build this integration targets

        void OnEnable()
        {
            var host = LuaHost.Of(this);

            // Null entries in the binder array are skipped rather than failing the loop.
            foreach (var go in host.GoArray("btns"))
                if (go != null) go.SetActive(false);

            var faceBook = host.Go("faceBookBtn");
            if (faceBook != null) faceBook.SetActive(false);
        }
    }
}
