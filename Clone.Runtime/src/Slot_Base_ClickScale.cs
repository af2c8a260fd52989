/*
 * Shrinks its object by Factor on pointer down and scales it back on pointer up.
 */
using UnityEngine;
using UnityEngine.EventSystems;

namespace Clone.Runtime
{
    public class Slot_Base_ClickScale : MonoBehaviour, IPointerDownHandler, IPointerUpHandler
    {
        public const float Factor = 0.9f;

        public void OnPointerDown(PointerEventData eventData)
        {
            gameObject.transform.localScale = gameObject.transform.localScale * Factor;
        }

        public void OnPointerUp(PointerEventData eventData)
        {
            // Dividing by the same factor restores the size from before the press: 1 → 0.9 → 1.
            gameObject.transform.localScale = gameObject.transform.localScale / Factor;
        }
    }
}
