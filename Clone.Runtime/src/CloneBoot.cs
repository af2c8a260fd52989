using Clone.Core.App;
using UnityEngine;
using UnityEngine.UI;

namespace Clone.Runtime
{
    /// Boot: spawn the imported login scene and open the login window.
    public class CloneBoot : MonoBehaviour
    {
        /// The imported login scene layout.
        public GameObject loginScenePrefab;

        /// The window layouts the window system opens over the login scene.
        public GameObject[] windowPrefabs;

        /// The spawned login scene.
        public static GameObject SceneRoot { get; private set; }

        public WindowParts parts = new WindowParts();

        void Awake()
        {
            // vSync is turned off so the frame rate set by FramePacing governs pacing instead of
            // the display refresh.
            UnityEngine.QualitySettings.vSyncCount = 0;
            FramePacing.SetDefaultFps();
            PlayerSettingInfo.InitQuality();
            Time.timeScale = 1f;
            // Keeps the device screen from dimming or locking while the client runs.
            Screen.sleepTimeout = SleepTimeout.NeverSleep;
        }

        void Start()
        {
            if (loginScenePrefab == null)
            {
                Debug.LogError("[Clone] Boot scene has no imported screens. Run Clone/Import Login (or client/Tools/import_login.cmd).");
                return;
            }

            // Spawned with no parent; SceneRoot is static, so a second boot replaces the
            // reference.
            SceneRoot = ImportedLayout.Spawn(loginScenePrefab, null);

            // The named canvas is preferred; if it is absent, the first Canvas found under the
            // scene is used, which may be null if there is none.
            UnityEngine.Transform canvasT = SceneRoot.transform.Find("WindowCanvas (1)");
            WindowSystem.Create(
                canvasT != null ? canvasT.GetComponent<Canvas>() : SceneRoot.GetComponentInChildren<Canvas>(),
                parts,
                windowPrefabs);

            // Must follow Create, since WindowSystem.Current is only used once the system exists.
            WindowSystem.Current.Show("LoginWindowPc");
        }
    }
}
