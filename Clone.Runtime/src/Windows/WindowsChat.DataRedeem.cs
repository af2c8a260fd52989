/*
 * Wraps one redeem catalog entry's JSON object and reads its fields through two typed lookups that
 * fall back to defaults instead of failing on a missing or mistyped key, so every getter returns a
 * value even when built from null or an empty object.
 */
using Newtonsoft.Json.Linq;

namespace Clone.Runtime.Windows;

/// <summary>One entry of the redeem item catalog, a wrapper around the JSON item.</summary>
public sealed class DataRedeem
{
    private readonly JObject mJson;

    public DataRedeem(JObject json)
    {
        mJson = json ?? new JObject();
    }

    /// <summary>
    /// Returns 0 when the key is absent or holds neither an integer nor a float; a float value is
    /// converted to long.
    /// </summary>
    private long L(string key) =>
        mJson[key] == null || (mJson[key].Type != JTokenType.Integer && mJson[key].Type != JTokenType.Float)
            ? 0
            : (long) mJson[key];

    private bool B(string key) => mJson[key] != null && mJson[key].Type == JTokenType.Boolean && (bool) mJson[key];

    public long GetItemId() => L("itemId");
    public int GetOperatorId() => (int) L("operatorId");
    public long GetPropId() => L("propId");
    public long GetPropNum() => L("propNum");
    public long GetOriginPropNum() => L("originPropNum");
    public long GetRealPrice() => L("realPrice");
    public bool IsNeedEmail() => B("needEmail");
    public bool IsOpen() => B("open");
    public long GetControlId() => L("controlId");
    public int GetExchangeType() => (int) L("exchangeType");
    public bool IsFirstShowTimeLimit() => B("firstShowTimeLimit");
    public long GetPartnerExchangeNum() => L("partnerExchangeNum");

    /// <summary>ItemId equality.</summary>
    public bool SameItem(DataRedeem other) => other != null && GetItemId() == other.GetItemId();
}
