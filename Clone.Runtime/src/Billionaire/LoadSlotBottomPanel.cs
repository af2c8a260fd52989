/*
 * On first enable, instantiates the bottom slot panel prefab as a child and passes it the bet lock
 * and bet gizmo prefabs; if no prefab is set, this is logged instead.
 */
using Clone.Runtime;
using UnityEngine;

namespace Clone.Runtime.Billionaire
{
    [PortOf("LoadSlotBottomPanel.lua")]
    public sealed class LoadSlotBottomPanel : MonoBehaviour
    {
        public GameObject prefab;
        public GameObject betLockPrefab;
        public GameObject betGizmoPrefab;

        public Slot_New_BottomPanel Panel { get; private set; }

        private void OnEnable()
        {
            if (Panel != null)
            {
                return;
            }
            if (prefab == null)
            {
                BillionaireEvents.Add("LoadSlotBottomPanel: no prefab wired (run import_billionaire)");
                return;
            }
            // With worldPositionStays set to false, the prefab keeps its local layout under this
            // parent; the rename drops Unity's (Clone) suffix.
            GameObject go = Object.Instantiate(prefab, transform, false);
            go.name = prefab.name;
            Panel = go.GetComponent<Slot_New_BottomPanel>();
            if (Panel != null)
            {
                Panel.betLockPrefab = betLockPrefab;
                Panel.betGizmoPrefab = betGizmoPrefab;
            }
            BillionaireEvents.Add("LoadSlotBottomPanel: loaded " + prefab.name);
        }
    }
}
