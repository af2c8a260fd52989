/*
 * Fills one row of the gold-giving player list from a PlayerBasicInfo, and opens that player's
 * info window when BtnInfo is clicked. Widgets are looked up by name through the LuaHost on first
 * use. SetBasicInfo stores the user id that the click handler later passes to UserInfoWindow. Any
 * widget that is missing is skipped instead of causing a failure.
 */
using Clone.Core.Chat.Data;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Clone.Runtime.Windows{
[PortOf("UIGoldGiveToPlayerItemInfo.lua")]
[RequireComponent(typeof(LuaHost))]
public class UIGoldGiveToPlayerItemInfo : MonoBehaviour, IClickHandler
{
  private TMP_Text txtNickName;
  private TMP_Text txtId;
  private Image imgGender;
  private UIVipIcon vipIcon;
  private Clone.Runtime.Lobby.Avatar avatar;

  private long mUid;
  private bool mInit;

  /// <summary>
  /// Runs the name lookups once per component. The flag is set before the lookups, so a lookup that
  /// returns null is not retried.
  /// </summary>
  private void EnsureInit()
  {
    if (this.mInit) return;
    this.mInit = true;
    LuaHost h = LuaHost.Of((Component) this);
    this.txtNickName  = h.Obj<TMP_Text>("txtNickName");
    this.txtId        = h.Obj<TMP_Text>("txtId");
    this.imgGender    = h.Obj<Image>("imgGender");
    this.vipIcon      = h.Port<UIVipIcon>("vipIcon");
    this.avatar       = h.Port<Clone.Runtime.Lobby.Avatar>("avatar");
  }
  public void SetBasicInfo(PlayerBasicInfo basicInfo)
  {
    this.EnsureInit();
    // EnsureInit has already run, so the widgets are bound even for a null info; a null info
    // leaves the row and mUid unchanged.
    if ((object) basicInfo == null) return;
    this.avatar?.Set(basicInfo.avatarUrl, basicInfo.gender.GetValueOrDefault(), basicInfo.avatarFrameId.GetValueOrDefault());
    if ((UnityEngine.Object) this.txtNickName != (UnityEngine.Object) null)
      this.txtNickName.text = basicInfo.nickName;
    // A missing userId becomes 0, which shows "(0:ID)" and makes a click ask for user 0.
    this.mUid = basicInfo.userId.GetValueOrDefault();
    if ((UnityEngine.Object) this.txtId != (UnityEngine.Object) null)
      this.txtId.text = "(" + this.mUid.ToString() + ":ID)";
    UIFriendSubItemInfo.SetImgGender(this.imgGender, basicInfo.gender);
    int level = PlayVipData.CalLevel(basicInfo.playVipExp.GetValueOrDefault());
    if ((UnityEngine.Object) this.vipIcon == (UnityEngine.Object) null)
      return;
    // A level of 0 from CalLevel hides the VIP icon; any other level loads the icon for that
    // level.
    if (level == 0)
      this.vipIcon.gameObject.SetActive(false);
    else
      this.vipIcon.LoadVipIcon(level, true, true);
  }
  private void BtnInfo() => UserInfoWindow.ShowUserInfoWindow(this.mUid);
  /// <summary>
  /// Only "BtnInfo" is handled; every other button name goes to Toast.NotInCloneYet.
  /// </summary>
  public void OnButtonClick(string clicked, LuaHost target)
  {
    if (clicked == "BtnInfo") this.BtnInfo();
    else Toast.NotInCloneYet(clicked);
  }
}
}
