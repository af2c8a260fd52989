using UnityEngine;

namespace Clone.Runtime.Olympus
{
    /// <summary>
    /// <para>The rule-paytable overlay panel of the Y3 machines: ShowUI(bool) toggles the panel root,
    /// and each activation refreshes the panel's captions through RulePanelCaps.Refresh.</para>
    /// </summary>
    [PortOf("Y3_Base_RulePanel.lua")]
    public class Y3_Base_RulePanel : MonoBehaviour
    {
        /// <summary>ShowUI(active) — toggles the overlay root.</summary>
        public void ShowUI(bool active)
        {
            // Activating the root fires OnEnable, so showing the panel also refreshes its
            // captions.
            gameObject.SetActive(active);
        }

        /// <summary>Per-panel caption refresh, run on every activation.</summary>
        void OnEnable()
        {
            // This runs on every enable, so the captions reflect the current state each time the
            // panel is shown.
            RulePanelCaps.Refresh(transform);
        }
    }
}
