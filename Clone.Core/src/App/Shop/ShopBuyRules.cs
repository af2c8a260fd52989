using System.Collections.Generic;
using System.Globalization;
using Clone.Core.App.Backend;
using Clone.Core.App.Wallet;

namespace Clone.Core.App.Shop;

/// <summary>One classified purchase result.</summary>
public sealed class ShopBuyOutcome
{
    /// <summary>True only on a successful reply. A reply with no ret is neither bought nor an error.</summary>
    public bool Bought { get; }
    /// <summary>The server message, or "ret n" when it is empty; empty on success.</summary>
    public string Message { get; }
    /// <summary>True on -1315/-1316 (insufficient diamonds).</summary>
    public bool RefreshDiamonds { get; }

    public ShopBuyOutcome(bool bought, string message, bool refreshDiamonds)
    {
        Bought = bought;
        // A null message is stored as "".
        Message = message ?? "";
        RefreshDiamonds = refreshDiamonds;
    }
}

/// <summary>Request, reply classification and balance update of a prop purchase.</summary>
public static class ShopBuyRules
{
    public const string BuyPath = "shop/buyProp.do";

    /// <summary>The purchase request for one prop.</summary>
    public static HttpRequest Buy(long propId)
    {
        return new HttpRequest(BuyPath, new Dictionary<string, string>
        {
            ["propId"] = propId.ToString(CultureInfo.InvariantCulture)
        });
    }

    /// <summary>Classifies a purchase reply; a missing reply or one without ret is neither bought nor an error.</summary>
    public static ShopBuyOutcome Classify(ServerReply reply)
    {
        // int.MinValue marks a reply without ret; it is checked before Success.
        if (reply == null || reply.Ret == int.MinValue)
        {
            return new ShopBuyOutcome(false, "", false);
        }
        if (reply.Success)
        {
            return new ShopBuyOutcome(true, "", false);
        }
        // Only these two codes ask for a diamond refresh.
        bool refreshDiamonds = reply.Ret == -1315 || reply.Ret == -1316;
        // An empty message becomes, for example, "ret -1315".
        string message = reply.Msg.Length > 0 ? reply.Msg : "ret " + reply.Ret.ToString(CultureInfo.InvariantCulture);
        return new ShopBuyOutcome(false, message, refreshDiamonds);
    }

    /// <summary>The balances after a purchase: the price is taken from the diamonds on success only.</summary>
    public static AccountBalances AfterBuy(AccountBalances before, long price, ServerReply reply)
    {
        // A failed or missing reply leaves the same balances object unchanged.
        if (reply == null || !reply.Success)
        {
            return before;
        }
        return AccountMirror.ReduceDiamond(before, price);
    }
}
