/*
 * Fills one invite history row from an InviteListItem: the award amount and icon, the friend's
 * loss amount, name, id and date. Both icons start hidden, and at most one is turned back on
 * according to AwardIds.
 */
using Clone.Core.App.Invite;
using Clone.Core.App.Numbers;
using TMPro;
using UnityEngine;

namespace Clone.Runtime.Windows{
[PortOf("UIInviteHistoryEntry.lua")]
[RequireComponent(typeof(LuaHost))]
public class UIInviteHistoryEntry : MonoBehaviour
{
  public void SetInfo(InviteListItem info)
  {
    LuaHost h = LuaHost.Of((Component) this);
    // A scale of 1 leaves gold values unchanged when no session exists.
    long scale = CloneApp.Session != null ? CloneApp.Session.GoldScale : 1;
    GameObject goldIcon = h.Go("goldIcon");
    GameObject phoneIcon = h.Go("phoneIcon");
    if ((UnityEngine.Object) goldIcon != (UnityEngine.Object) null) goldIcon.SetActive(false);
    if ((UnityEngine.Object) phoneIcon != (UnityEngine.Object) null) phoneIcon.SetActive(false);
    TMP_Text mTxtAward = h.Obj<TMP_Text>("txtAwardChargeNum");
    double owned;
    // A failed parse leaves owned at 0, so an unparsable amount shows as zero.
    double.TryParse(info.AwardNums, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out owned);
    if (info.AwardIds == "0") // award is gold
    {
      // Gold is truncated to long and scaled like other gold values; the phone credit below is
      // formatted as parsed, without scaling.
      if ((UnityEngine.Object) mTxtAward != (UnityEngine.Object) null)
        mTxtAward.text = NumberUtil.Number2stringWithDecimalAndKilo((double) NumberUtil.GetDisplayJQ((long) owned, scale), 2, 1000.0, 1000000.0, 1E+09);
      if ((UnityEngine.Object) goldIcon != (UnityEngine.Object) null) goldIcon.SetActive(true);
    }
    else if (info.AwardIds == "7000") // award is phone credit
    {
      if ((UnityEngine.Object) mTxtAward != (UnityEngine.Object) null)
        mTxtAward.text = NumberUtil.Number2stringWithDecimalAndKilo(owned, 2, 1000.0, 1000000.0, 1E+09);
      if ((UnityEngine.Object) phoneIcon != (UnityEngine.Object) null) phoneIcon.SetActive(true);
    }

    // Award ids other than 0 and 7000 leave both icons hidden and the award text unchanged; the
    // fields below are filled in every case.
    TMP_Text mTxtLoseAmount = h.Obj<TMP_Text>("txtLoseAmount");
    if ((UnityEngine.Object) mTxtLoseAmount != (UnityEngine.Object) null)
      mTxtLoseAmount.text = NumberUtil.Number2stringWithDecimalAndKilo((double) NumberUtil.GetDisplayJQ(info.FriendLostAmount, scale), 2, 1000.0, 1000000.0, 1E+09);
    TMP_Text mTxtUserName = h.Obj<TMP_Text>("txtUserName");
    if ((UnityEngine.Object) mTxtUserName != (UnityEngine.Object) null)
      mTxtUserName.text = info.FriendUserName;
    TMP_Text mTxtUserID = h.Obj<TMP_Text>("txtUserID");
    if ((UnityEngine.Object) mTxtUserID != (UnityEngine.Object) null)
      mTxtUserID.text = info.FriendUserId;
    TMP_Text mTxtTime = h.Obj<TMP_Text>("txtTime");
    if ((UnityEngine.Object) mTxtTime != (UnityEngine.Object) null)
      mTxtTime.text = info.CreateDate;
  }
}
}
