using System.Collections.Generic;
using UnityEngine;

namespace Clone.Runtime.Windows
{
    /// <summary>
    /// Port of <c>Game/View/Social/MailSocialContentMgr.lua</c> — owns the bounded window of
    /// <see cref="MailSocialDetailItem"/> entries the social page scrolls through: 3 items centred on
    /// the current index except at the ends, rebuilt when <see cref="MailSocialPage"/>'s scroll
    /// settles and destroyed on disable.
    /// </summary>
    [PortOf("MailSocialContentMgr.lua")]
    [RequireComponent(typeof(LuaHost))]
    public class MailSocialContentMgr : MonoBehaviour
    {
        readonly List<GameObject> mItems = new List<GameObject>();

        /// <summary>The live items, in data order — exposed for the smoke harness.</summary>
        public IReadOnlyList<GameObject> Items => mItems;

        RectTransform Container => LuaHost.Of(this)?.Obj<RectTransform>("objTaskContainer");

        void OnDisable()
        {
            SaveToPool();
        }

        /// <summary>Port of <c>SaveToPool</c> — Destroy each spawned item and clear the list.</summary>
        void SaveToPool()
        {
            foreach (var item in mItems)
                if (item != null) Destroy(item);
            mItems.Clear();
        }

        /// <summary>
        /// Port of <c>UpdateItems(index)</c>: spawn the up-to-3-item window for <paramref name="index"/>.
        /// </summary>
        public void UpdateItems(int index)
        {
            // Every call destroys all current items and respawns them, so items never survive a
            // page change.
            SaveToPool();
            var dataList = MailSocialData.GetData() ?? new List<MailSocialInfo>();
            int min;
            // The window is centred on index but shifted at the ends: with 5 pages, index 0 gives
            // 0..2, index 4 gives 2..4, index 2 gives 1..3.
            if (index == 0) min = 0;
            else if (index == dataList.Count - 1) min = index - 2;
            else min = index - 1;
            // Clamped for short lists: with 2 pages, index 1 would give -1, so it starts at 0.
            min = Mathf.Max(0, min);

            // With no data max is -1 and nothing spawns.
            int max = Mathf.Min(min + 2, dataList.Count - 1);
            var container = Container;
            if (container == null) return;

            for (int i = min; i <= max; i++)
            {
                var go = WindowRegistry.Spawn("MailSocialDetailItem", container);
                if (go == null)
                {
                    Debug.LogWarning("[Clone windows] 051: MailSocialDetailItem prefab not imported");
                    // Stops at the first failed spawn so the list keeps only items that really
                    // exist.
                    return;
                }
                go.SetActive(true);
                mItems.Add(go);
                go.GetComponent<MailSocialDetailItem>()?.SetInfo(dataList[i]);
                // Kept last so sibling order matches data order for the layout.
                go.transform.SetAsLastSibling();
            }
        }
    }
}
