/*
 * Shows the official login award and claims it. OnShow reads GuidePopData.OfficialLoginAward and
 * closes the window if there is none. Otherwise it parses the award's ids and nums to fill the
 * gold and phone-card amounts. BtnReceive sends the claim request. OnSendGet then closes the
 * window and, on success, turns the popup off and opens GetAwardWindow with the awards the server
 * returned.
 */
using System;
using UnityEngine;

namespace Clone.Runtime.Windows{
[PortOf("UIGuideAwardWindow.lua")]
[RequireComponent(typeof(LuaHost))]
public class UIGuideAwardWindow : MonoBehaviour, IWindowEvents, IClickHandler
{
  public const string WindowName = "UIGuideAwardWindow";
  public const string ClaimPath = "user/gainOfficialLoginAward.do";
  private const long PropGold = 0;
  private const long PropPhoneCard = 7000;

  /// <summary>
  /// Counts BtnReceive presses across all instances; it is incremented before the request, whatever
  /// the outcome.
  /// </summary>
  public static int ClaimCount { get; private set; }

  public void BeforeShow() { }
  public void BeforeHide() { }

  public void OnHide() { }

  public void OnShow()
  {
    Newtonsoft.Json.Linq.JObject node = Clone.Runtime.Lobby.GuidePopData.OfficialLoginAward;
    if (node == null)
    {
      this.GetComponent<WindowHost>()?.Hide();
      return;
    }
    // ids and nums are read from the JSON node as strings; a missing key gives null.
    this.ParseInfo((string) node["ids"], (string) node["nums"]);
  }

  private void ParseInfo(string ids, string nums)
  {
    // mAwards keeps the parsed pairs; the gold and phone-card amounts are picked out by prop ids 0
    // and 7000.
    this.mAwards = Clone.Core.App.GuidePop.GuidePopRules.ParseOfficialAward(ids, nums);
    LuaHost h = LuaHost.Of(this);
    long? gold = Clone.Core.App.GuidePop.GuidePopRules.AmountOf(this.mAwards, PropGold);
    long? card = Clone.Core.App.GuidePop.GuidePopRules.AmountOf(this.mAwards, PropPhoneCard);
    Clone.Runtime.Lobby.GoldTextComponent gommaGold = h.Port<Clone.Runtime.Lobby.GoldTextComponent>("giftGoldNum");
    Clone.Runtime.Lobby.PhoneTextComponent gommaCard = h.Port<Clone.Runtime.Lobby.PhoneTextComponent>("giftPhoneCardNum");
    // An amount is written only when the award list holds that prop, so a missing prop leaves its
    // label as it was.
    if ((UnityEngine.Object) gommaGold != (UnityEngine.Object) null && gold.HasValue) gommaGold.SetNum(gold.Value, false);
    if ((UnityEngine.Object) gommaCard != (UnityEngine.Object) null && card.HasValue) gommaCard.SetNum(card.Value, false);
  }

  public void OnButtonClick(string clicked, LuaHost target)
  {
    if (clicked == "BtnReceive") this.BtnReceive();
    else Toast.NotInCloneYet(clicked);
  }

  private void BtnReceive()
  {
    UIGuideAwardWindow.ClaimCount++;
    Newtonsoft.Json.Linq.JObject ans;
    // Send and AfterClaim run inside the AccountJQ.Silent scope, which is disposed before the
    // reply is handled.
    using (AccountJQ.Silent())
    {
      ans = CloneApp.Send(ClaimPath);
      EngagementClaims.AfterClaim(ans);
    }
    this.OnSendGet(ans);
  }

  private void OnSendGet(Newtonsoft.Json.Linq.JObject ans)
  {
    // The window closes whether or not the claim succeeded.
    this.GetComponent<WindowHost>()?.Hide();
    if (!HttpResult.Ok(ans)) return;
    Clone.Runtime.Lobby.GuidePopData.SetIsShowOfficialLoginAward(false);

    var ids = new System.Collections.Generic.List<string>();
    var nums = new System.Collections.Generic.List<string>();
    long gold = 0;
    // Expects data.award to be an object mapping prop id to amount. If it is missing,
    // GetAwardWindow still opens, with empty lists and gold 0.
    Newtonsoft.Json.Linq.JObject data = ans["data"]?["award"] as Newtonsoft.Json.Linq.JObject;
    if (data != null)
      foreach (var kv in data)
      {
        ids.Add(kv.Key);
        // A value that isn't a leaf adds a null amount, so ids and nums stay the same length.
        string num = (kv.Value as Newtonsoft.Json.Linq.JValue) is var leaf ? (leaf != null ? Convert.ToString(leaf.Value, System.Globalization.CultureInfo.InvariantCulture) : null) : null;
        nums.Add(num);
        // Only key "0" adds to gold. For example, {"0":"500","7000":"3"} gives ids [0,7000], nums
        // [500,3] and gold 500.
        if (kv.Key == "0" && long.TryParse(num, System.Globalization.NumberStyles.Integer, System.Globalization.CultureInfo.InvariantCulture, out long n))
          gold += n;
      }
    GetAwardWindow.ShowAsync(win => win.SetInfo(ids, nums), gold);
  }

  private System.Collections.Generic.List<Clone.Core.App.GuidePop.GuideAwardPair> mAwards = new System.Collections.Generic.List<Clone.Core.App.GuidePop.GuideAwardPair>();
}
}
