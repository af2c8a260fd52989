/*
 * Shows and hides an assigned display object and starts it hidden; Show also sets the canvas group
 * to full opacity, while Hide leaves alpha as it is.
 */
using UnityEngine;

namespace Clone.Runtime
{
    public class LobbyDiamondTips : MonoBehaviour
    {
        public CanvasGroup mCanvasGroup;
        public GameObject mDisplayGroup;

        void Start()
        {
            if (mDisplayGroup != null)
                mDisplayGroup.SetActive(false);
        }

        public void Show()
        {
            if (mDisplayGroup != null)
                mDisplayGroup.SetActive(true);
            if (mCanvasGroup != null)
                mCanvasGroup.alpha = 1.0f;
        }

        public void Hide()
        {
            if (mDisplayGroup != null)
                mDisplayGroup.SetActive(false);
        }
    }
}
