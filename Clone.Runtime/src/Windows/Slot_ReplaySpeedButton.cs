/*
 * A button that steps a speed level through 0 to 7 and wraps around. Each step updates the label
 * and sets Unity's global Time.timeScale from ZeusSpeedLevels. Every enable starts again at level
 * 3.
 */
using Clone.Core.Olympus;
using TMPro;
using UnityEngine;

namespace Clone.Runtime.Windows
{
    /// <summary>Port of <c>Slot_ReplaySpeedButton.lua</c>: cycling 0-7
    /// speed-up button over the shared Time.timeScale.</summary>
    [PortOf("Slot_ReplaySpeedButton.lua")]
    [RequireComponent(typeof(LuaHost))]
    public class Slot_ReplaySpeedButton : MonoBehaviour, IClickHandler
    {
        int mCurLevel;

        void OnEnable()
        {
            // Level 3 is set again on every enable, whatever level was reached before.
            mCurLevel = 3;                                    // fresh per enable
            RefreshUI();
        }

        void RefreshUI()
        {
            var tmp = LuaHost.Of(this).Go("txt")?.GetComponent<TMP_Text>();
            if (tmp != null) tmp.text = ZeusSpeedLevels.Label(mCurLevel);
            // Time.timeScale is global, so this level affects every scaled-time system, not just
            // this button.
            Time.timeScale = (float)ZeusSpeedLevels.TimeScale(mCurLevel);
        }

        public void OnButtonClick(string clicked, LuaHost target)
        {
            if (clicked != "BtnClick") return;
            // The cycle runs 3→4→5→6→7→0→1, and so on.
            mCurLevel = mCurLevel == 7 ? 0 : mCurLevel + 1;
            RefreshUI();
        }
    }
}
