/*
 * Placeholder for the slot activity panel that logs its script, prefab path and lane on Start
 * through BillionairePanelStub.
 */
using UnityEngine;

namespace Clone.Runtime.Billionaire
{
    [PortOf("LoadSlotActivityPanel.lua")]
    public sealed class LoadSlotActivityPanelStub : BillionairePanelStub
    {
        protected override string LuaFile { get { return "LoadSlotActivityPanel.lua"; } }
        protected override string Panel { get { return "SlotBase/UI/SlotActivityPanel"; } }
        protected override string Lane { get { return "B5"; } }
    }
}
