/*
 * Binds the shared invite list page to the invite history. InviteListPageBase drives paging
 * through the InviteCenter history calls and hands each row here, where the row's
 * UIInviteHistoryEntry is filled from the item; a row without that component is left unbound.
 */
using Clone.Core.App.Invite;
using UnityEngine;

namespace Clone.Runtime.Windows{
[PortOf("UIInviteHistoryPage.lua")]
[RequireComponent(typeof(LuaHost))]
public class UIInviteHistoryPage : InviteListPageBase
{
  protected override MgrInviteList Mgr => InviteCenter.Get().History;
  protected override bool ReqFirstPage() => InviteCenter.HistoryFirstPage();
  protected override bool ReqNextPage() => InviteCenter.HistoryNextPage();
  protected override void BindRow(GameObject row, InviteListItem item)
  {
    UIInviteHistoryEntry entry = row.GetComponent<UIInviteHistoryEntry>();
    if ((UnityEngine.Object) entry != (UnityEngine.Object) null) entry.SetInfo(item);
  }
}
}
