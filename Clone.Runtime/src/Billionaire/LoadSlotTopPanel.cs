/*
 * On first enable, instantiates the top slot panel prefab as a child and initializes it with this
 * game's GameId; if no prefab is set, this is logged and nothing is created.
 */
using Clone.Runtime;
using UnityEngine;

namespace Clone.Runtime.Billionaire
{
    [PortOf("LoadSlotTopPanel.lua")]
    public sealed class LoadSlotTopPanel : MonoBehaviour
    {
        public GameObject prefab;
        public Slot_TopPanel Panel { get; private set; }

        private void OnEnable()
        {
            // Panel is kept across disable and enable, so re-enabling does not create a second
            // copy.
            if (Panel != null)
            {
                return;
            }
            if (prefab == null)
            {
                BillionaireEvents.Add("LoadSlotTopPanel: no prefab wired (run import_billionaire)");
                return;
            }
            GameObject go = Object.Instantiate(prefab, transform, false);
            go.name = prefab.name;
            Panel = go.GetComponent<Slot_TopPanel>();
            BillionaireEvents.Add("LoadSlotTopPanel: loaded " + prefab.name);
            if (Panel != null)
            {
                Panel.InitPanel(BillionaireGame.GameId, 0.3f);
            }
        }
    }
}
