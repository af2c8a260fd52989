using System;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Events;

namespace Clone.Runtime.Windows
{
    /// <summary>
    /// Port of EventTriggerUtil.lua's press plumbing: arm a GameObject with an EventTrigger so a
    /// handler fires on EVERY event of the given type. A button map says which button fired;
    /// this is how a window reacts to a bare <c>PointerDown</c> instead.
    /// </summary>
    public static class EventTriggerUtil
    {
        public static void Add(GameObject go, EventTriggerType type, UnityAction<PointerEventData> handler)
        {
            if (go == null) return;
            var trigger = go.GetComponent<EventTrigger>();
            // One EventTrigger per GameObject; each Add appends another entry, so calling it twice
            // fires the handler twice.
            if (trigger == null) trigger = go.AddComponent<EventTrigger>();

            var entry = new EventTrigger.Entry { eventID = type };
            // The cast assumes a pointer event type; a non-pointer BaseEventData would throw here.
            entry.callback.AddListener(data => handler((PointerEventData)data));
            trigger.triggers.Add(entry);
        }

        /// <summary>Lua EventTriggerUtil.remove: disarm (destroy) the trigger with all its handlers.</summary>
        public static void Remove(GameObject go)
        {
            if (go == null) return;
            var trigger = go.GetComponent<EventTrigger>();
            // Destroy is deferred to the end of the frame, so the handlers can still fire during
            // the current frame.
            if (trigger != null) UnityEngine.Object.Destroy(trigger);
        }
    }
}
