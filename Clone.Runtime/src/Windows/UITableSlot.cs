using System.Collections.Generic;
using UnityEngine;

namespace Clone.Runtime.Windows
{
    /// <summary>
    /// Item slot holder, ported from Views/UI/UITableSlot.lua. Spawns prefabs
    /// under the "slot" node (or this node when there is none) and clears them
    /// again.
    /// </summary>
    [PortOf("UITableSlot.lua")]
    [RequireComponent(typeof(LuaHost))]
    public class UITableSlot : MonoBehaviour
    {
        /// <summary>
        /// Holds only the objects this slot spawned; ClearAppointed destroys those and nothing else
        /// placed under the slot.
        /// </summary>
        readonly List<GameObject> mObjList = new List<GameObject>();

        Transform Slot
        {
            get
            {
                GameObject slot = LuaHost.Of(this).Go("slot");
                // Falls back to this node when there is no "slot" child.
                return slot != null ? slot.transform : transform;
            }
        }

        public GameObject LoadPrefab(string prefabName)
        {
            GameObject go = WindowRegistry.Spawn(prefabName, Slot);
            // Failed spawns are not tracked, so the list never holds a null from a failed spawn.
            if (go != null)
            {
                mObjList.Add(go);
            }
            return go;
        }

        public void ClearAppointed()
        {
            foreach (GameObject obj in mObjList)
            {
                if (obj != null)
                {
                    Destroy(obj);
                }
            }
            // Cleared after destroying, so a second call does nothing.
            mObjList.Clear();
        }
    }
}
