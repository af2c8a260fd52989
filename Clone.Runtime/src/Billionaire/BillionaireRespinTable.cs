/*
 * Switches the respin look on or off: RefreshRespinState sets the respin background, the table
 * background and the collect area to the same active flag, skipping any that the LuaHost lookup in
 * Awake did not find.
 */
using UnityEngine;

namespace Clone.Runtime.Billionaire
{
    [PortOf("BillionaireRespinTable.lua")]
    public sealed class BillionaireRespinTable : MonoBehaviour
    {
        private GameObject goRespinBg;
        private GameObject goRespinTableBg;
        private GameObject collectArea;

        private void Awake()
        {
            LuaHost h = LuaHost.Of(this);
            goRespinBg = h.Go("goRespinBg");
            goRespinTableBg = h.Go("goRespinTableBg");
            collectArea = h.Go("collectArea");
        }

        public void RefreshRespinState(bool isRespin)
        {
            if (goRespinBg != null)
            {
                goRespinBg.SetActive(isRespin);
            }
            if (goRespinTableBg != null)
            {
                goRespinTableBg.SetActive(isRespin);
            }
            if (collectArea != null)
            {
                collectArea.SetActive(isRespin);
            }
        }
    }
}
