using System;
using Newtonsoft.Json.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Clone.Core;
using Clone.Core.App;
using Clone.Core.Slot;
using Clone.Runtime;

namespace Clone.Runtime.Windows
{
    /// <summary>Row helpers for panels drawn through a UITableSlot, whose rows live under its 'slot' Transform.</summary>
    public static class RedeemTableSlot
    {
        /// <summary>The table's 'slot' Transform; falls back to the table object itself when there is none.</summary>
        public static Transform SlotOf(UITableSlot table)
        {
            var slot = LuaHost.Of(table).Go("slot");
            return slot != null ? slot.transform : table.transform;
        }

        /// <summary>Deactivates and destroys every row under the slot, then clears the table's appointed rows.</summary>
        public static void Clear(UITableSlot table)
        {
            if (table == null) return;
            var slot = SlotOf(table);
            for (int i = slot.childCount - 1; i >= 0; i--)
            {
                var child = slot.GetChild(i).gameObject;
                child.SetActive(false);
                UnityEngine.Object.Destroy(child);
            }
            table.ClearAppointed();
        }

        /// <summary>
        /// Loads the named prefab through the table and returns its component of type T.
        /// </summary>
        public static T Load<T>(UITableSlot table, string prefabName) where T : Component
        {
            if (table == null) return null;
            var go = table.LoadPrefab(prefabName);
            return go != null ? go.GetComponent<T>() : null;
        }
    }
}
