using UnityEngine;

namespace Clone.Runtime.Windows
{
    /// <summary>Mirrors Lobby/InstallAppCtrl.lua (public landing page).
    ///
    /// The Windows build hides the download buttons and the Facebook one;
    /// with a private domain open, the world and friend buttons go too.</summary>
    [PortOf("InstallAppCtrl.lua")]
    [RequireComponent(typeof(LuaHost))]
    public class InstallAppCtrl : MonoBehaviour
    {
        const bool IsWindows = true;

        void OnEnable()
        {
            var host = LuaHost.Of(this);
            var worldBtn = host.Go("worldBtn");
            var friendBtn = host.Go("friendBtn");
            var faceBook = host.Go("faceBookBtn");

            // A missing session counts as no private domain, so the world and friend buttons stay
            // as they are.
            if (CloneApp.Session?.OpenPrivateDomain == true)
            {
                if (worldBtn != null) worldBtn.SetActive(false);
                if (friendBtn != null) friendBtn.SetActive(false);
            }

            // These hides run on every enable, whatever the session holds.
            foreach (var go in host.GoArray("btns"))
                if (go != null) go.SetActive(false);
            if (faceBook != null) faceBook.SetActive(false);
        }
    }
}
