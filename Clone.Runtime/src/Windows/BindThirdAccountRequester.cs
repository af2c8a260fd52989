/*
 * Binds a third-party account to the current login by posting an encrypted open id, then records
 * the bind locally and shows the bind award. Request is the entry point and runs the steps in
 * order: send, check the reply, store the bind info, invoke the caller's callback, show the award.
 * A failed reply returns false before any local state changes.
 */
namespace Clone.Runtime.Windows;

using System;
using System.Collections.Generic;
using System.Globalization;
using Clone.Core.App.Backend;
using Clone.Core.App.Account;
using Newtonsoft.Json.Linq;

/// <summary>Binds a third-party account or phone number to the current login and shows the
/// bind award.</summary>
public static class BindThirdAccountRequester
{
    public const string Path = "account/bindThirdAccount.do";

    public static string OpenId { get; private set; }

    public static bool Request(int loginType, string openId, string captcha,
                               Action<JObject> onRequest = null)
    {
        // The random key both encrypts openId and travels with the request as randomKey.
        string random = PasswordCodec.MakeRandomKey(DateTimeOffset.UtcNow.ToUnixTimeSeconds());

        JObject parsed;
        using (AccountJQ.Silent())
        {
            parsed = CloneApp.Send(Path, new Dictionary<string, string>
            {
                ["loginType"] = loginType.ToString(CultureInfo.InvariantCulture),
                ["openId"]    = PasswordCodec.Encrypt(openId, random),
                ["captcha"]   = captcha ?? "",
                ["randomKey"] = random
            }, true);
        }
        if (!HttpResult.Ok(parsed)) return false;

        // The caller's callback runs only after the bind type and OpenId are recorded.
        SetInfo(loginType, openId, parsed);

        onRequest?.Invoke(parsed);

        ShowAward(loginType);

        return true;
    }

    private static void SetInfo(int loginType, string openId, JObject info)
    {
        var bind = AccountBind.Info;
        bind.AddBindType(loginType);

        OpenId = openId;

        // For login type 3, OpenId is replaced by data.bindMobile from the reply, or null when
        // that field is not a string.
        if (loginType == 3)
        {
            var mobile = info["data"]?["bindMobile"]?.Type == Newtonsoft.Json.Linq.JTokenType.String
                ? (string)info["data"]["bindMobile"] : null;
            bind.SetBindMobile(mobile);
            OpenId = mobile;

            AccountBind.SetLastExchangePhone(mobile);
        }
    }

    private static void ShowAward(int loginType)
    {
        var map = new JObject();
        // Only positive award amounts are kept, keyed by their invariant-culture string, so an
        // all-zero award map shows the plain success toast instead.
        foreach (var kv in AccountBind.Info.GetBindAwardMap(loginType))
            if (kv.Value > 0) map[kv.Key.ToString(CultureInfo.InvariantCulture)] = kv.Value;

        if (map.Count == 0) { Toast.Show(Lang.Tr("成功")); return; }

        // The value under key "0" is passed separately as gold, and is 0 when that key is absent.
        long gold = map["0"] != null ? map["0"].Value<long>() : 0;

        GetAwardWindow.ShowAsync(win => win.SetKVInfo(map, null, 0, null), gold);
    }
}
