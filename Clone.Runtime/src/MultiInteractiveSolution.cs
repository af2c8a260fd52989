/*
 * Forwards click, enter and exit events to the first ILuaPointerHandler on the `lua` object. An
 * event is forwarded only when its mode is listed for the current platform: the mobile list on
 * mobile platforms, the laptop list elsewhere.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;

namespace Clone.Runtime
{
    /// <summary>Collection hover/click — Lua fires through the ILuaPointerHandler contract.</summary>
    public class MultiInteractiveSolution : MonoBehaviour, IPointerClickHandler, IPointerEnterHandler, IPointerExitHandler
    {
        public const int ModeClick = 0, ModeHover = 1;
        public GameObject lua;
        public List<int> mobile = new List<int>(), laptop = new List<int>();

        static bool IsMobile { get { return Application.isMobilePlatform; } }
        /// <summary>
        /// Example: if mobile holds only ModeClick, phones forward clicks but drop enter and exit.
        /// </summary>
        bool ValidMode(int mode)
        { return (IsMobile && mobile.Contains(mode)) || (!IsMobile && laptop.Contains(mode)); }

        ILuaPointerHandler Target()
        {
            if (lua == null) return null;
            // Searched again on every event; when nothing matches, the null result makes the calls
            // below do nothing.
            foreach (var c in lua.GetComponents<MonoBehaviour>())
                if (c is ILuaPointerHandler h) return h;
            return null;
        }

        public void OnPointerClick(PointerEventData eventData)
        { if (ValidMode(ModeClick)) Target()?.OnPointerClick(); }
        public void OnPointerEnter(PointerEventData eventData)
        { if (ValidMode(ModeHover)) Target()?.OnPointerEnter(); }
        public void OnPointerExit(PointerEventData eventData)
        { if (ValidMode(ModeHover)) Target()?.OnPointerExit(); }
    }
}
