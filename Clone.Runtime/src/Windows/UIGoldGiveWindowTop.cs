/*
 * Drives the top bar of the gold-giving window: a user-id search box and labels for today's given
 * gold, the remaining amount and the giving level. RefreshUI reads DataCenterVip.Config and
 * GoldGiveAccount.Instance, runs the limits through GoldGiveLimits and formats them with two
 * decimals. It runs on enable, after each successful give reported by onGiveGold, and when the
 * window calls it once config arrives. BtnSearch validates the typed id and asks mgrSearchPlayer
 * for that player; the result reaches the content list through its search event.
 */
using System;
using Clone.Core.App.GoldGive;
using Clone.Core.App.Numbers;
using Clone.Runtime.Login;
using TMPro;
using UnityEngine;

namespace Clone.Runtime.Windows{
[PortOf("UIGoldGiveWindowTop.lua")]
[RequireComponent(typeof(LuaHost))]
public class UIGoldGiveWindowTop : MonoBehaviour, IClickHandler
{
  private TMP_InputField idInput;
  private TMP_Text txtCanGive;
  private TMP_Text txtTodayGiven;
  private TMP_Text txtGoldGiveLevel;
  private UnityEngine.GameObject txtGoldGiveObj;

  /// <summary>
  /// Last id that passed validation in BtnSearch; disabling the bar does not clear it.
  /// </summary>
  private long? searchId;
  private bool mInit;

  public TMP_InputField IdInput { get
  { EnsureInit(); return this.idInput; } }

  private void EnsureInit()
  {
    if (this.mInit) return;
    this.mInit = true;
    LuaHost h = LuaHost.Of((Component) this);
    this.idInput         = h.Obj<TMP_InputField>("idInput");
    this.txtCanGive      = h.Obj<TMP_Text>("txtCanGive");
    this.txtTodayGiven   = h.Obj<TMP_Text>("txtTodayGiven");
    this.txtGoldGiveLevel = h.Obj<TMP_Text>("txtGoldGiveLevel");
    this.txtGoldGiveObj  = h.Go("txtGoldGiveObj");
  }
  private void OnEnable()
  {
    this.EnsureInit();
    this.RefreshUI();
    DataCenterGoldGive.Get().onGiveGold.AddLuaCB(new System.Action<int, long, long>(this.OnGiveGold));
  }

  private void OnDisable()
  {
    // Clears the typed id so the next opening starts with an empty box.
    if ((UnityEngine.Object) this.idInput != (UnityEngine.Object) null)
      this.idInput.text = "";
    DataCenterGoldGive.Get().onGiveGold.RemoveLuaCB(new System.Action<int, long, long>(this.OnGiveGold));
    ((Component) this).gameObject.SetActive(false);
  }

  public void SetSearchView(long userId)
  {
    this.EnsureInit();
    if ((UnityEngine.Object) this.idInput != (UnityEngine.Object) null)
      this.idInput.text = userId.ToString((IFormatProvider) System.Globalization.CultureInfo.InvariantCulture);
    this.BtnSearch();
  }
  private void OnGiveGold(int code, long userId, long JQNum)
  {
    // Non-zero codes leave the labels untouched; code 0 refreshes them after a give.
    if (!((UnityEngine.Object) this != (UnityEngine.Object) null) || code != 0) return;
    this.RefreshUI();
  }

  public void RefreshUI()
  {
    System.Func<long, string> trans = (System.Func<long, string>) (v => NumberUtil.Number2stringWithDecimal(v, 2));
    this.EnsureInit();
    VipGoldGiveConfig config = DataCenterVip.Config;
    GoldGiveAccount acc = GoldGiveAccount.Instance;
    // Both amounts pass through GoldGiveAccount.Display before formatting, so the label reads
    // given/max in display units.
    long todayMax = GoldGiveAccount.Display(GoldGiveLimits.DayMax(config, (IGoldGiveAccount) acc));
    long db = GoldGiveAccount.Display(acc.DayGiveGold);
    if ((UnityEngine.Object) this.txtTodayGiven != (UnityEngine.Object) null)
      this.txtTodayGiven.text = trans(db) + "/" + trans(todayMax);
    if ((UnityEngine.Object) this.txtCanGive != (UnityEngine.Object) null)
      this.txtCanGive.text = trans(GoldGiveAccount.Display(GoldGiveLimits.Left(config, (IGoldGiveAccount) acc)));
    long num;
    // Only the returned level is used; the out value is discarded.
    int lv = DataCenterGoldGive.Get().mgrLevel.CalcGetGiveJQExps(out num);
    if ((UnityEngine.Object) this.txtGoldGiveLevel != (UnityEngine.Object) null)
      this.txtGoldGiveLevel.text = "Lv" + lv.ToString();
    if (!((UnityEngine.Object) this.txtGoldGiveObj != (UnityEngine.Object) null))
      return;
    this.txtGoldGiveObj.SetActive(GoldGiveAccount.OpenGoldGiveLevel);
  }
  private void BtnGiveHistory() => UIGoldGiveHistoryWindow.Show();

  public void BtnSearch()
  {
    this.EnsureInit();
    // CheckUserId returns null for input it rejects, and is given the two message strings for
    // those cases. A missing input field counts as empty text.
    long? num = LoginValidation.CheckUserId((UnityEngine.Object) this.idInput != (UnityEngine.Object) null ? this.idInput.text : "", true, "没有找到该玩家", "不能给予金币给自己");
    if (!num.HasValue)
      return;
    // searchId changes only for accepted ids, so after a rejected search GetSearchId still returns
    // the previous one.
    this.searchId = num;
    DataCenterGoldGive.Get().mgrSearchPlayer.ReqSearch(num.Value);
  }
  /// <summary>
  /// True only when the input field exists and holds text; the text itself is not validated here.
  /// </summary>
  public bool CheckInput() { this.EnsureInit(); return (UnityEngine.Object) this.idInput != (UnityEngine.Object) null && !string.IsNullOrEmpty(this.idInput.text); }
  public long? GetSearchId() => this.searchId;

  public void OnButtonClick(string clicked, LuaHost target)
  {
    switch (clicked)
    {
      case "BtnGiveHistory": this.BtnGiveHistory(); break;
      case "BtnSearch": this.BtnSearch(); break;
      default: Toast.NotInCloneYet(clicked); break;
    }
  }
}
}
