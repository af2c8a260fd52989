/*
 * Placeholder for the left slot panel that logs its script, prefab path and lane on Start.
 */
using UnityEngine;

namespace Clone.Runtime.Billionaire
{
    [PortOf("LoadSlotLeftPanel.lua")]
    public sealed class LoadSlotLeftPanelStub : BillionairePanelStub
    {
        protected override string LuaFile { get { return "LoadSlotLeftPanel.lua"; } }
        protected override string Panel { get { return "SlotBase/SlotLeft/UISlotLeftPanel"; } }
        protected override string Lane { get { return "B5"; } }
    }
}
