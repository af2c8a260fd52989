using Clone.Core.App;
using UnityEngine;
using UnityEngine.EventSystems;

namespace Clone.Runtime.Windows
{
    /// <summary>
    /// Phone-only input tuning: keeps the current event system's drag
    /// threshold at a value derived from the screen dpi.
    /// </summary>
    public class PhoneTouchTuning : MonoBehaviour
    {
        // Checked every frame, because scenes may bring their own EventSystem.
        [RuntimeInitializeOnLoadMethod(RuntimeInitializeLoadType.BeforeSceneLoad)]
        static void Init()
        {
            // Desktop and editor runs keep the event system's own threshold.
            if (!Application.isMobilePlatform) return;
            var go = new GameObject("PhoneTouchTuning");
            DontDestroyOnLoad(go);
            go.AddComponent<PhoneTouchTuning>();
        }

        int mWant;

        void Update()
        {
            // Computed once on the first frame; 0 means not yet computed, so a result of 0 is
            // recomputed every frame.
            if (mWant == 0) mWant = PhoneTouchRules.DragThresholdPixels(Screen.dpi);
            var es = EventSystem.current;
            // Reapplied each frame so an EventSystem brought in by a later scene also gets the
            // value.
            if (es != null && es.pixelDragThreshold != mWant) es.pixelDragThreshold = mWant;
        }

        /// <summary>Current threshold in pixels, 10 when there is no event system.</summary>
        public static int CurrentThresholdPx
            => EventSystem.current != null ? EventSystem.current.pixelDragThreshold : 10;
    }
}
