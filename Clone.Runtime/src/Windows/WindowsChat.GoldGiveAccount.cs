/*
 * Supplies the gold-give rules with account figures read from the live session: wallet gold, gold
 * plus safe gold, VIP level and control flags from the login data. Daily given gold and total gold
 * for giving come from the hall's userData through a static cache that Sync reloads whenever the
 * session's hall object is a different reference, so each of those getters calls Sync first.
 */
using System;
using Clone.Core.App.Account;
using Newtonsoft.Json.Linq;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;

namespace Clone.Runtime.Windows;

/// <summary>Gold give account adapter bound to the live session.</summary>
public sealed class GoldGiveAccount : Clone.Core.App.GoldGive.IGoldGiveAccount
{
    public static readonly GoldGiveAccount Instance = new GoldGiveAccount();

    // The userData values are read again only when the session's hall object reference changes.
    private static JObject sHall;
    private static long sDayGive, sTotalForGive;

    private static void Sync()
    {
        var h = CloneApp.Session?.Hall;
        if (h == sHall) return;
        sHall = h;
        var u = h?["userData"];
        // A missing userData object or field reads as 0.
        sDayGive = (long?) u?["dayGiveGold"] ?? 0;
        sTotalForGive = (long?) u?["totalJQForGive"] ?? 0;
    }

    public long Jq => CloneApp.WalletView != null ? (long) CloneApp.WalletView.Gold : 0;

    public long AllJq => CloneApp.WalletView != null
        ? (long) CloneApp.WalletView.Gold + (long) CloneApp.WalletView.SafeGold
        : 0;

    public long DayGiveGold
    {
        get
        {
            Sync();
            return sDayGive;
        }
    }

    public static void AddDayGiveGold(long v)
    {
        Sync();
        // The addition lives only in the cache; the next change of hall reference reloads the
        // value from userData and drops it.
        sDayGive += v;
    }

    public int VipLevel => CloneApp.Session != null ? CloneApp.Session.VipLevel : 0;

    /// <summary>
    /// -1 when the login data lacks the override.
    /// </summary>
    public long GoldGiveDayMaxOverride =>
        (long?) CloneApp.Session?.GameLogin?["gameControlParams"]?["goldGiveDayMaxOverride"] ?? -1;

    public long TotalJQForGive
    {
        get
        {
            Sync();
            return sTotalForGive;
        }
    }

    /// <summary>
    /// False when the session, the login data, the params object or the flag is missing.
    /// </summary>
    public static bool OpenGoldGiveLevel =>
        (bool?) CloneApp.Session?.GameLogin?["backControlParams"]?["open_gold_give_level"] == true;

    public static bool CanDeleteJQGiveRecord =>
        (bool?) CloneApp.Session?.GameLogin?["gameControlParams"]?["canDeleteJQGiveRecord"] == true;

    public static bool CheckSafeJQ(long needJq)
    {
        var ret = GoldGiveAccount.Instance.AllJq >= needJq;
        if (ret)
        {
            WindowApi.ShowTips(Lang.Tr("金币不足，保险柜内有可有用金币，请前往大厅领取"), 2f);
        }

        return !ret;
    }

    public static long Display(long raw)
    {
        return Clone.Core.App.Numbers.NumberUtil.GetDisplayJQ(raw, CloneApp.Session != null ? CloneApp.Session.GoldScale : 1L);
    }
}
