/*
 * Holds the random wild table's role and effect objects, found by name in Awake, and hides them on
 * request. OnEnable hides the template each time the component is enabled. Clear and HideRole
 * deactivate the role with its four effects, and RoleShown reports whether the role is active.
 */
using UnityEngine;

namespace Clone.Runtime.Billionaire
{
    [PortOf("BillionaireRandomWildTable.lua")]
    public sealed class BillionaireRandomWildTable : MonoBehaviour
    {
        private GameObject randomWildTemplate;
        private GameObject spineRandomWildRole;
        private GameObject roleJumpOutEff;
        private GameObject giveWildEff;
        private GameObject roleLeaveEff;
        private GameObject rolePullFakeEff;

        private void Awake()
        {
            LuaHost h = LuaHost.Of(this);
            randomWildTemplate = h.Go("randomWildTemplate");
            spineRandomWildRole = h.Go("spineRandomWildRole");
            roleJumpOutEff = h.Go("roleJumpOutEff");
            giveWildEff = h.Go("giveWildEff");
            roleLeaveEff = h.Go("roleLeaveEff");
            rolePullFakeEff = h.Go("rolePullFakeEff");
        }

        private void OnEnable()
        {
            if (randomWildTemplate != null)
            {
                randomWildTemplate.SetActive(false);
            }
        }

        public void Clear()
        {
            HideRole();
        }

        public void HideRole()
        {
            // Without the role object the effects are left as they are, because this early return
            // skips them too.
            if (spineRandomWildRole == null)
            {
                return;
            }
            spineRandomWildRole.SetActive(false);
            if (roleJumpOutEff != null) roleJumpOutEff.SetActive(false);
            if (giveWildEff != null) giveWildEff.SetActive(false);
            if (roleLeaveEff != null) roleLeaveEff.SetActive(false);
            if (rolePullFakeEff != null) rolePullFakeEff.SetActive(false);
        }

        public bool RoleShown
        {
            // Checks the object's own active flag, so it stays true even if a parent is inactive.
            get { return spineRandomWildRole != null && spineRandomWildRole.activeSelf; }
        }
    }
}
