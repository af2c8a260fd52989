/*
 * Wraps redeem record JSON and hall redeem notices. Record getters read fields with defaults, and
 * the amount is scaled by the session's gold scale only for exchange type 0. Notices are built by
 * ParseHallNotices from a keyed object, each filled by SetInfo, then turned into display text by
 * ToString or GetRedeemWindowNoticeText through Lang.Tr templates.
 */
using System.Collections.Generic;
using Clone.Core.App.Numbers;
using Clone.Core.App.Redeem;
using Newtonsoft.Json.Linq;

namespace Clone.Runtime.Windows;

/// <summary>One record in the redeem list.</summary>
public sealed class DataRedeemRecord
{
    private readonly JObject mJson;
    /// <summary>
    /// Captured once in the constructor and left at 1 when no session exists, so a later scale
    /// change does not affect an existing record.
    /// </summary>
    private long mGoldScale = 1L;

    public DataRedeemRecord(JObject json)
    {
        mJson = json ?? new JObject();
        if (CloneApp.Session != null)
            mGoldScale = CloneApp.Session.GoldScale;
    }

    private string S(string key) => mJson[key] == null || mJson[key].Type != JTokenType.String ? null : (string) mJson[key];

    public string GetCreateDate() => S("createDate");
    public string GetCompleteDate() => S("completeDate");
    public string GetPhoneNum() => S("phoneNum");
    public string GetUserEmail() => S("userEmail");
    public long GetReducePhoneCard() => mJson["reducePhoneCard"] == null ? 0 : (long) mJson["reducePhoneCard"];

    /// <summary>
    /// -1 marks a missing or non-integer type; GetJQNum then leaves the amount unscaled.
    /// </summary>
    public int GetExchangeType() =>
        mJson["exchangeType"] == null || mJson["exchangeType"].Type != JTokenType.Integer
            ? -1
            : (int) mJson["exchangeType"];

    public long GetJQNum()
    {
        var raw = mJson["JQNum"] != null ? (long) mJson["JQNum"] : 0L;
        // Only type 0 goes through GetDisplayJQ with the captured scale; for example, a type 2
        // record returns the raw JQNum unchanged.
        return GetExchangeType() == 0
            ? NumberUtil.GetDisplayJQ(raw, mGoldScale)
            : raw;
    }

    /// <summary>
    /// A missing or non-integer state reaches ParseRecordState as null.
    /// </summary>
    public int GetState() =>
        RedeemRules.ParseRecordState(mJson["state"] != null && mJson["state"].Type == JTokenType.Integer ? (long?) mJson["state"] : null);
}

/// <summary>One redeem notice shown in the hall.</summary>
public sealed class DataRedeemNotice
{
    public const string CongrationText = "恭喜玩家{1}成功获得{3}话费{2}！";
    public const string CongrationXJText = "恭喜玩家{1}成功获得{3}现金{2}！";
    public const string FawryXJText = "恭喜玩家{1}成功获得{3}Fawry{2}！";
    public const string CongrationTextInRedeem = "恭喜玩家{1}{4}成功兑换{3}{2}！";

    public string UserName { get; private set; } = "invalid";
    private long mJQ;
    /// <summary>
    /// -1 means no exchange type was read; IsValid tests against it, and both text methods return
    /// empty text while it holds.
    /// </summary>
    private int mType = -1;
    private int mOperatorId = 28;

    public DataRedeemNotice()
    {
    }

    public void SetInfo(JObject data)
    {
        mJQ = data["JQNum"] != null && data["JQNum"].Type != JTokenType.Null ? (long) data["JQNum"] : 0;
        mType = data["exchangeType"] != null && data["exchangeType"].Type != JTokenType.Null ? (int) data["exchangeType"] : -1;
        // A missing or null operatorId defaults to 28 before validation, and any id outside
        // sOperatorIds, for example 40, becomes 35.
        mOperatorId = GetValidOperatorId(data["operatorId"] != null && data["operatorId"].Type != JTokenType.Null ? (int) data["operatorId"] : 28);
        UserName = data["userName"] != null && data["userName"].Type == JTokenType.String ? (string) data["userName"] : "invalid";
    }

    public static int GetValidOperatorId(int operatorId)
    {
        foreach (var id in sOperatorIds)
        {
            if (id == operatorId) return operatorId;
        }

        return 35;
    }

    public long GetJQNum() => mJQ;
    public int GetOperatorId() => mOperatorId;
    public bool IsXJ() => mType == 2;
    public bool IsPhoneXJ() => mType == 1;
    public bool IsCoin() => mType == 0;
    public bool IsFawry() => mType == 3;
    public bool IsValid() => mType != -1;

    /// <summary>Hall-notice text: the template for the exchange type filled with the user name, the
    /// amount and the operator's card sprite name.</summary>
    public override string ToString()
    {
        if (!IsValid()) return "";
        if (IsCoin()) return "";
        // Types 1, 2 and 3 pick their own template; any other valid type, for example 5, passes an
        // empty template to Lang.Tr.
        return Lang.Tr(IsPhoneXJ() ? CongrationText : IsXJ() ? CongrationXJText : IsFawry() ? FawryXJText : "",
            UserName, mJQ, Clone.Core.App.Redeem.RedeemRules.CardSpriteName(mOperatorId));
    }

    /// <summary>Notice text for the redeem window, with a line break as the fourth argument.</summary>
    public string GetRedeemWindowNoticeText()
    {
        if (!IsValid()) return "";
        if (IsCoin()) return "";
        return Lang.Tr(CongrationTextInRedeem,
            UserName, mJQ, Clone.Core.App.Redeem.RedeemRules.CardSpriteName(mOperatorId), "\n");
    }

    public static List<DataRedeemNotice> ParseHallNotices(JToken data)
    {
        var result = new List<DataRedeemNotice>();

        if (data is not JObject obj)
        {
            return result;
        }

        foreach (var property in obj)
        {
            if (!int.TryParse(property.Key, out var key))
            {
                continue;
            }

            // Key 1 is treated as 100, so either key selects the notice list; non-numeric keys and
            // all other keys are skipped.
            if (key == 1)
            {
                key = 100;
            }

            if (key != 100)
            {
                continue;
            }

            // Clearing keeps only the last matching property's list, so when both 1 and 100 are
            // present the one later in the object wins.
            result.Clear();

            // A value that is not an array yields no notices, and non-object items inside the
            // array are skipped.
            foreach (var item in property.Value as JArray ?? new JArray())
            {
                if (item is not JObject notice) continue;
                var dataNotice = new DataRedeemNotice();
                dataNotice.SetInfo(notice);
                result.Add(dataNotice);
            }
        }

        return result;
    }

    private static readonly int[] sOperatorIds = { 28, 29, 30, 31, 32, 33, 34, 35, 56, 57, 58 };
}
