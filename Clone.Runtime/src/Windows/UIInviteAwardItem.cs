/*
 * Shows one invite award row: the award and the loss amount. Both are converted with
 * NumberUtil.GetDisplayJQ using the session's GoldScale, or 1 when there is no session, and
 * formatted with two decimals and thousand, million and billion steps. The two labels are looked
 * up on each call until found, then kept.
 */
using Clone.Core.App.Numbers;
using TMPro;
using UnityEngine;

namespace Clone.Runtime.Windows{
[PortOf("UIInviteAwardItem.lua")]
[RequireComponent(typeof(LuaHost))]
public class UIInviteAwardItem : MonoBehaviour
{
  private TMP_Text mTxtAward;
  private TMP_Text mTxtLoseAmount;

  public void SetText(long award, long loseAmount)
  {
    LuaHost h = LuaHost.Of((Component) this);
    if ((UnityEngine.Object) this.mTxtAward == (UnityEngine.Object) null)
      this.mTxtAward = h.Obj<TMP_Text>("txtAward");
    if ((UnityEngine.Object) this.mTxtLoseAmount == (UnityEngine.Object) null)
      this.mTxtLoseAmount = h.Obj<TMP_Text>("txtLoseAmount");
    long scale = CloneApp.Session != null ? CloneApp.Session.GoldScale : 1;
    if ((UnityEngine.Object) this.mTxtAward != (UnityEngine.Object) null)
      this.mTxtAward.text = NumberUtil.Number2stringWithDecimalAndKilo((double) NumberUtil.GetDisplayJQ(award, scale), 2, 1000.0, 1000000.0, 1E+09);
    if (!((UnityEngine.Object) this.mTxtLoseAmount != (UnityEngine.Object) null)) return;
    this.mTxtLoseAmount.text = NumberUtil.Number2stringWithDecimalAndKilo((double) NumberUtil.GetDisplayJQ(loseAmount, scale), 2, 1000.0, 1000000.0, 1E+09);
  }
}
}
