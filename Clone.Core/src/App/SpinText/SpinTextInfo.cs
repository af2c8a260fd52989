using System.Globalization;
using Clone.Core.App.Numbers;

namespace Clone.Core.App.SpinText;

/// <summary>
/// One feed line.
/// </summary>
public sealed class SpinTextInfo
{
    public SpinTextKind Kind;
    public string AvatarUrl = "";
    private string mUserName = "";
    /// <summary>Abbreviated to 9 characters.</summary>
    public string UserName { get => mUserName; set => mUserName = LuaString.GetAbbrStr(value ?? ""); }
    public int SexType = 1;
    public long UserId;
    public long PropId;
    public long PropNum;
    public int HeadFrameId;
    /// <summary>The source notice type.</summary>
    public int NoticeType;
    /// <summary>Activity lines keep their notice type here; 10000 adds the event title.</summary>
    public int ChatNoticeType;
    /// <summary>Game type id.</summary>
    public int GameType;
    public long VipExp;
    public long PlayVipExp;
    public int Rank;
    public string Message = "";

    /// <summary>The prop number normalised for display, with two decimals.</summary>
    public string DisplayPropNum(long goldScale)
    {
        // PropId is narrowed to int for the display lookup, so an id beyond the int range wraps
        // before it is looked up.
        return NumberUtil.Number2stringWithDecimal(NumberUtil.GetDisplayPropNum((int)PropId, PropNum, goldScale), 2);
    }

    /// <summary>The feed text for the line's kind; empty for any other kind.</summary>
    public string Text(ISpinTextLang lan, long goldScale)
    {
        // Only BGame, Activity, AMatchGame and Operator have text; MatchWinner lines and lines
        // with no kind set fall through to the empty string.
        switch (Kind)
        {
            case SpinTextKind.BGame:
                // The {1}..{n} placeholders are filled in argument order, so the arguments must
                // keep the order of the format string.
                return lan.Format("恭喜{1}在{2}中中大奖{3}", UserName,
                    lan.TransLate("GameID" + GameType.ToString(CultureInfo.InvariantCulture)),
                    DisplayPropNum(goldScale)) ?? "";
            case SpinTextKind.Activity:
                // A prop with no name shows as "???" so the line still renders.
                string prop = lan.PropName(PropId) ?? "???";
                // Only type 10000 gets an event title; for any other type the title argument is
                // null.
                string title = ChatNoticeType == 10000 ? lan.TransLate("秘境夺宝") : null;
                return lan.Format("恭喜{1}玩家在{2}活动中获得了{3}*{4}", UserName, title, prop, DisplayPropNum(goldScale)) ?? "";
            case SpinTextKind.AMatchGame:
                // Phone-card lines show the raw PropNum, with no gold scaling or decimals.
                return lan.Format("恭喜{1}获得{2}话费券", UserName, PropNum.ToString(CultureInfo.InvariantCulture)) ?? "";
            case SpinTextKind.Operator:
                return Message ?? "";
            default:
                return "";
        }
    }
}
