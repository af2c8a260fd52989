using System.Collections.Generic;
using Clone.Runtime.Windows;
using UnityEngine;
using UnityEngine.UI;

namespace Clone.Runtime.Lobby
{
    /// <summary>Port of ActivityContentMgr.lua: the window of calendar pages shown around the
    /// selected one. Carries its own item list and destroys the items on disable.</summary>
    [PortOf("ActivityContentMgr.lua")]
    [RequireComponent(typeof(LuaHost))]
    public class ActivityContentMgr : MonoBehaviour
    {
        private readonly List<GameObject> mItems = new();

        public IReadOnlyList<GameObject> Items => mItems;

        public RectTransform Container =>
            LuaHost.Of(this)?.Obj<RectTransform>("objTaskContainer");

        private void OnDisable() => SaveToPool();

        private void SaveToPool()
        {
            // Items are destroyed rather than pooled, so every update rebuilds them from scratch.
            foreach (var o in mItems)
                if (o != null) Object.Destroy(o);
            mItems.Clear();
        }

        /// <summary>Show up to three pages around the selected one, clamped to the ends of the
        /// list.</summary>
        public void UpdateItems(int index)
        {
            SaveToPool();
            var list = ActivityData.Calendar.OrderList;
            // The first page keeps the selection leftmost, the last keeps it rightmost, any other
            // centres it. With five pages, index 4 gives 2..4 and index 2 gives 1..3.
            int first = index == 0 ? 0
                : index == list.Count - 1 ? index - 2
                : index - 1;
            // Short lists make index - 2 negative; with two pages and index 1 the window starts at
            // 0.
            first = Mathf.Max(first, 0);
            // With an empty list, last is -1 and the loop adds nothing.
            int last = Mathf.Min(first + 2, list.Count - 1);
            for (int i = first; i <= last; i++)
                Add(list[i]);
        }

        /// <summary>UpdateTheItem: show one page, for the selected tab.</summary>
        public void SetThePage(int id)
        {
            SaveToPool();
            Add(id);
        }

        /// <summary>
        /// Does nothing when the container or the prefab is missing, so the item list only holds
        /// spawned pages.
        /// </summary>
        private void Add(int activityId)
        {
            var parent = Container;
            if (parent == null)
                return;
            var go = WindowRegistry.Spawn("AcitivityDetailItem", parent);
            if (go == null)
            {
                Debug.LogWarning("[Clone lobby] 078: AcitivityDetailItem prefab not imported");
                return;
            }
            go.SetActive(true);
            mItems.Add(go);
            go.GetComponent<AcitivityDetailItem>()?.SetInfo(activityId);

            // The page is added at the end, after any other children of the container.
            go.transform.SetAsLastSibling();
        }
    }
}
