/*
 * Builds share payloads for picture-and-text chat posts, turns them into a pipe-separated string
 * and parses them back. FromParams picks a translated caption by picture type and, for some types,
 * by the number in param0. FromString checks that the numeric fields each type needs are present
 * before it returns an object. ToString and FromString agree on field order, so a payload survives
 * a round trip as long as its parameters are numbers.
 */
using System;
using System.Globalization;

namespace Clone.Core.Chat.Data;

public sealed class ChatTxtPicShareParams
{
    public string? picType;
    public string? chatContentStr;
    public object? param0;
    public object? param1;

    public static ChatTxtPicShareParams FromParams(string picType, object? param0, object? param1, Func<string, string> translate)
    {
        // A null key yields an empty caption without calling translate, so an unlisted win type
        // gives "" rather than a lookup.
        string T(string? key) => key != null ? translate(key) : "";

        var param = new ChatTxtPicShareParams { picType = picType, param0 = param0, param1 = param1 };
        // Picture types that match no branch keep chatContentStr null. FruitSpin is tested before
        // IsBGameType, so it uses its own caption table even though it is also a BGame type.
        if (picType == EChatContentTxtPicType.AllServerReport)
        {
            param.chatContentStr = T("当你像我这么优秀的时候，你也可以领这么多奖励！");
        }
        else if (picType == EChatContentTxtPicType.RankMatchShare)
        {
            // The grade name itself is translated and then substituted for the "{1}" placeholder
            // in the translated sentence.
            var gradeName = translate(GradeName(param.param0));
            param.chatContentStr = translate("轻轻松松上{1}，so easy").Replace("{1}", gradeName ?? "");
        }
        else if (picType == EChatContentTxtPicType.FruitSpin)
        {
            string? key = null;
            switch (param.WinType())
            {
                case 4: key = "今日的大赢家非我莫属"; break;
                case 1: key = "不知道什么叫做对手"; break;
                case 2: key = "今天的我已经是你遥不可及的高度"; break;
                case 3: key = "赢点小钱"; break;
            }
            param.chatContentStr = T(key);
        }
        else if (picType == EChatContentTxtPicType.AMatchGame)
        {
            param.chatContentStr = T("冠军杯");
        }
        else if (picType == EChatContentTxtPicType.Ramadan2024)
        {
            param.chatContentStr = "فزت بجائزة رمضان الكبرى!";
        }
        else if (EChatContentTxtPicType.IsBGameType(picType))
        {
            string? key = null;
            switch (param.WinType())
            {
                case 1: key = "赢点小钱"; break;
                case 2: key = "运气不错"; break;
                case 3: key = "我是大赢家"; break;
                case 5: key = "超越我吧"; break;
            }
            param.chatContentStr = T(key);
        }
        return param;
    }

    public static ChatTxtPicShareParams FromAMatchGame(object? awardNum, Func<string, string> translate) =>
        FromParams(EChatContentTxtPicType.AMatchGame, awardNum, null, translate);

    static readonly string[] GradeNames =
        { "NoRank", "Bronze", "Silver", "Gold", "Master", "Epic", "Legend" };

    static string GradeName(object? grade)
    {
        // A boxed Int64, as FromString yields, or an int from callers counts as a grade; any other
        // or out-of-range value falls back to NoRank.
        long g = grade switch { long v => v, int v => v, _ => -1 };
        // Example: a boxed 3L gives "Gold"; 7, -2 or a double all give "NoRank".
        return g >= 0 && g < GradeNames.Length ? GradeNames[g] : GradeNames[0];
    }

    /// <summary>
    /// Any value that is neither long nor int maps to -1, which matches no case in the caption
    /// switches.
    /// </summary>
    int WinType() => param0 switch { long v => (int)v, int v => v, _ => -1 };

    public (object?, object?) GetAsBGameCommon() => (param0, param1);

    // "text|picType|p0|p1" — trailing parameters left out when not set.
    public override string ToString() => param1 != null
        ? chatContentStr + "|" + picType + "|" + Fmt(param0) + "|" + Fmt(param1)
        : param0 != null ? chatContentStr + "|" + picType + "|" + Fmt(param0)
        : chatContentStr + "|" + picType;

    /// <summary>
    /// Null is written as the text nil, and formattable values use the invariant culture, so 1.5 is
    /// written as "1.5" under every locale. If param1 is set but param0 is null, the output holds
    /// "nil" in the third field, which FromString then rejects for the types that require it.
    /// </summary>
    static string Fmt(object? o) => o == null
        ? "nil" : o is IFormattable f ? f.ToString(null, CultureInfo.InvariantCulture) : o.ToString()!;

    // Inverse of ToString.
    public static ChatTxtPicShareParams? FromString(string? str)
    {
        if (str == null)
        {
            return null;
        }

        // Field 0 is the caption and field 1 the picture type. Any string without a pipe is
        // rejected.
        var parts = str.Split('|');
        if (parts.Length < 2)
        {
            return null;
        }

        var picType = parts[1];
        ChatTxtPicShareParams? param = null;
        if (picType == EChatContentTxtPicType.AllServerReport)
        {
            // Only the number in field 2 is required. Field 3 is kept as the raw string, or null
            // when absent.
            if (TryNum(Part(parts, 2), out var n))
            {
                param = new ChatTxtPicShareParams { param0 = n, param1 = Part(parts, 3) };
            }
        }
        else if (picType == EChatContentTxtPicType.RankMatchShare)
        {
            if (TryNum(Part(parts, 2), out var p0) && TryNum(Part(parts, 3), out var p1))
            {
                param = new ChatTxtPicShareParams { param0 = p0, param1 = p1 };
            }
        }
        else if (picType == EChatContentTxtPicType.AMatchGame)
        {
            // AMatchGame never fails here. A missing or non-numeric award leaves param0 null, so
            // "text|9" still parses.
            param = new ChatTxtPicShareParams { param0 = TryNum(Part(parts, 2), out var n) ? n : null };
        }
        else if (EChatContentTxtPicType.IsBGameType(picType) || picType == EChatContentTxtPicType.Ramadan2024)
        {
            // BGame types and Ramadan2024 both need two numbers. Example: "x|15|2" lacks field 3
            // and returns null.
            if (TryNum(Part(parts, 2), out var p0) && TryNum(Part(parts, 3), out var p1))
            {
                param = new ChatTxtPicShareParams { param0 = p0, param1 = p1 };
            }
        }

        if (param == null)
        {
            return null;
        }

        param.chatContentStr = parts[0];
        param.picType = picType;
        return param;
    }

    static string? Part(string[] parts, int index) => index < parts.Length ? parts[index] : null;

    // Number values: the Int64 when integral, else the Double.
    static bool TryNum(string? s, out object? n)
    {
        n = null;
        if (s == null)
        {
            return false;
        }

        // Example: "42" gives 42L and "-3" gives -3L. "1e3" and "1.5" fail the integer parse and
        // become the doubles 1000 and 1.5. Surrounding whitespace makes both parses fail.
        if (long.TryParse(s, NumberStyles.AllowLeadingSign, CultureInfo.InvariantCulture, out var i))
        {
            n = i;
            return true;
        }

        if (double.TryParse(s, NumberStyles.Float, CultureInfo.InvariantCulture, out var d))
        {
            n = d;
            return true;
        }

        return false;
    }
}
