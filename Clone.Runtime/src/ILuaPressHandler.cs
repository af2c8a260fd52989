/*
 * Receives the event system's pointer data for a press.
 */
using UnityEngine.EventSystems;

namespace Clone.Runtime
{
    public interface ILuaPressHandler
    {
        void OnPress(PointerEventData eventData);
    }
}
