using Clone.Runtime.Slot;
using Newtonsoft.Json.Linq;
using UnityEngine;

namespace Clone.Runtime.Olympus
{
    /// <summary>
    /// SlotActivityPanel.lua port.  Awake hides the panel during replay
    /// mode; <c>Start</c> then moves the panel off-canvas.
    /// </summary>
    [PortOf("SlotActivityPanel.lua")]
    public class SlotActivityPanel : MonoBehaviour
    {
        void Awake()
        {
            if (SlotEvents.IsReplay)
            {
                // Start does not run while the object stays inactive, so in replay mode the panel
                // is hidden rather than moved.
                gameObject.SetActive(false);
            }
        }

        void Start()
        {
            RectTransform rt = transform as RectTransform;
            if (rt != null)
            {
                // An x of 9999 pushes the panel off-screen while it stays active.
                rt.anchoredPosition = new Vector2(
                    9999f, rt.anchoredPosition.y);
            }
        }
    }
}
