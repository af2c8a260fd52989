using UnityEngine;

namespace Clone.Runtime.Olympus
{
    /// <summary>
    /// BGameScoreActivityPanel.lua:
    /// <code>self.gameObject:SetActive(false)</code> in Awake — the panel
    /// hides itself.
    /// </summary>
    [PortOf("BGameScoreActivityPanel.lua")]
    public class BGameScoreActivityPanel : MonoBehaviour
    {
        private void Awake()
        {
            // Deactivating itself in Awake means the panel stays hidden from the moment it is
            // first activated.
            gameObject.SetActive(false);
        }
    }
}
