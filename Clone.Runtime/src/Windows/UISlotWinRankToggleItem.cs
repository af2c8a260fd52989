using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace Clone.Runtime.Windows
{
    // A tab across the top of the big-win leaderboard; a plain Toggle whose OnValueChanged
    // colours the label and tells the leaderboard window which rank type was picked.
    [PortOf("UISlotWinRankToggleItem.lua")]
    [RequireComponent(typeof(LuaHost))]
    public class UISlotWinRankToggleItem : MonoBehaviour
    {
        private Toggle mToggle;
        private TMPro.TMP_Text mTxt;

        private bool mInit;

        public Toggle toggle
        {
            get
            {
                EnsureInit();
                return mToggle;
            }
        }

        // The rank type this tab selects.
        public int rankType;

        private void EnsureInit()
        {
            if (mInit)
            {
                return;
            }

            mInit = true;

            LuaHost host = LuaHost.Of(this);
            mToggle = host.Obj<Toggle>("toggle");
            mTxt = host.Obj<TMPro.TMP_Text>("txt");
            // This host value replaces whatever rankType was set in the inspector; 0 is used when
            // the host has none.
            rankType = host.Int("rankType", 0);

            if (mToggle != null)
            {
                // Registered once, behind the mInit guard, so a tab never gets the listener twice.
                mToggle.onValueChanged.AddListener(OnToggleValueChanged);
            }
        }

        private void Awake()
        {
            EnsureInit();
        }

        private void Start()
        {
            // Colours the tab for its initial state; the listener only runs on later changes.
            SetColor(toggle != null && toggle.isOn);
        }

        private void OnToggleValueChanged(bool selected)
        {
            SetColor(selected);
            // Deselection only recolours the tab; just the tab becoming selected notifies the
            // window.
            if (selected)
            {
                // Tell the leaderboard window, only while it is open, which rank type was picked.
                WindowSystem wm = WindowSystem.Current;
                WindowHost host = wm != null ? wm.Find(nameof(UISlotWinRankWindow)) : null;
                if (host == null)
                {
                    return;                                  // the window is not open
                }

                host.GetComponent<UISlotWinRankWindow>()?.OnToggleSelected(rankType);
            }
        }

        private void SetColor(bool isSelected)
        {
            if (mTxt != null)
            {
                // Selected tabs use RGB 201,95,37; unselected ones use 255,159,65.
                mTxt.color = isSelected
                    ? new Color(201f / 255f, 95f / 255f, 37f / 255f, 1f)
                    : new Color(255f / 255f, 159f / 255f, 65f / 255f, 1f);
            }
        }
    }
}
