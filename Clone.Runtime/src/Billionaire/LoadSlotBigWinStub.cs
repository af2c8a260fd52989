/*
 * Placeholder for the big-win effect panel that logs its script, prefab path and lane on Start.
 */
using UnityEngine;

namespace Clone.Runtime.Billionaire
{
    [PortOf("LoadSlotBigWin.lua")]
    public sealed class LoadSlotBigWinStub : BillionairePanelStub
    {
        protected override string LuaFile { get { return "LoadSlotBigWin.lua"; } }
        protected override string Panel { get { return "SlotBase/UI/eff_New_BIGWIN_UI"; } }
        protected override string Lane { get { return "B5"; } }
    }
}
