using Clone.Core.App.Invite;
using UnityEngine;

namespace Clone.Runtime.Windows
{
    /// <summary>
    /// Source: Assets/Scripts/Windows/UIInviteSubDetailPage.lua
    /// The sub-detail tab: one row per invited friend, paged from the invite progress list.
    ///
    /// Presentation only. The numbers are computed by InviteRules.Evaluate().
    /// </summary>
    [PortOf("UIInviteSubDetailPage.lua")]
    [RequireComponent(typeof(LuaHost))]
    public class UIInviteSubDetailPage : InviteListPageBase
    {
        protected override MgrInviteList Mgr { get { return InviteCenter.Get().Progress; } }

        protected override bool ReqFirstPage() { return InviteCenter.ProgressFirstPage(); }
        protected override bool ReqNextPage() { return InviteCenter.ProgressNextPage(); }

        /// <summary>
        /// Rows without a UIInviteSubDetailEntry are left unbound.
        /// </summary>
        protected override void BindRow(GameObject row, InviteListItem item)
        {
            UIInviteSubDetailEntry entry = row.GetComponent<UIInviteSubDetailEntry>();
            if (entry != null) { entry.SetInfo(item); }
        }
    }
}
