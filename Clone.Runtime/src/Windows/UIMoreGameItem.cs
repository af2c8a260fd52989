using System.Collections.Generic;
using UnityEngine;

namespace Clone.Runtime.Windows
{
    /// <summary>
    /// Source: Assets/Scripts/Windows/UIMoreGameItem.lua -- one column of the more-games list.
    /// A column holds either one big game entry or two small ones.
    /// </summary>
    [PortOf("UIMoreGameItem.lua")]
    [RequireComponent(typeof(LuaHost))]
    public class UIMoreGameItem : MonoBehaviour
    {
        // Two ids fill the small slots, otherwise the first id fills the big slot.
        public void SetInfo(IReadOnlyList<int> data)
        {
            // Clears all three slots first so a reused column never keeps old entries.
            Reset();
            LuaHost host = LuaHost.Of(this);
            // Exactly two ids fill the small slots; any other count uses only the first id, and an
            // empty list throws.
            if (data.Count == 2)
            {
                LoadEntry(data[0], host.Go("tfSmall1"), "S");
                LoadEntry(data[1], host.Go("tfSmall2"), "S");
            }
            else
            {
                LoadEntry(data[0], host.Go("tfBig"), "B");
            }
        }

        private void Reset()
        {
            LuaHost host = LuaHost.Of(this);
            foreach (string name in new[] { "tfBig", "tfSmall1", "tfSmall2" })
            {
                GameObject go = host.Go(name);
                if (go != null) { GameEntryLoader.DestroyChildren(go.transform); }
            }
        }

        private void LoadEntry(int entryId, GameObject slot, string s)
        {
            // Id 0 marks an empty slot and loads nothing.
            if (entryId == 0 || slot == null) { return; }
            GameEntryLoader.LoadUnder(slot.transform, entryId, s);
        }

        // Starts the delayed appear animation.
        public void SetDelay(float delay)
        {
            LuaHost host = LuaHost.Of(this);
            GameObject goDelay = host.Go("delay");
            Delay d = (goDelay != null) ? goDelay.GetComponent<Delay>() : null;
            if (d != null)
            {
                d.delayTime = delay;
                // The Delay and Animation components are only enabled here, so the appearance
                // starts on this call.
                d.enabled = true;
            }
            Animation anim = host.Go("anim")?.GetComponent<Animation>();
            if (anim != null) { anim.enabled = true; }
        }
    }
}
