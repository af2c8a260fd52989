/*
 * String codes for share-picture types, compared by string equality in ChatTxtPicShareParams when
 * captions are built and payloads parsed. The codes are not contiguous. BGameTypes groups the
 * codes that share the win-type caption and two-number parsing path.
 */
using System.Collections.Generic;

namespace Clone.Core.Chat.Data;

public static class EChatContentTxtPicType
{
    public const string AllServerReport = "1";
    public const string FruitSpin = "2";
    public const string RankMatchShare = "3";
    public const string MarySlot = "4";
    public const string ZeusSlot = "5";
    public const string TimunMasSlot = "6";
    public const string EgyptQueenSlot = "7";
    public const string CandyRush = "8";
    public const string AMatchGame = "9";
    public const string BigBassSlot = "10";
    public const string DuoFuDuoCai = "11";
    public const string Ramadan2024 = "12";
    public const string LieHuoYingXiong = "13";
    public const string MineGold = "14";
    public const string Football = "15";
    public const string Apple = "16";
    public const string Mummy = "17";
    public const string Goal = "18";
    public const string Hilo = "20";
    public const string Dragon = "21";
    public const string LegendPK = "22";
    public const string PokerKing = "23";
    public const string Hades = "24";
    public const string WorldWildCup = "25";
    public const string Limbo = "26";
    public const string SugarCandy = "27";
    public const string Hammer = "28";
    public const string Seth2 = "41";

    /// <summary>
    /// Includes every code except AllServerReport, RankMatchShare, AMatchGame and Ramadan2024.
    /// FruitSpin is included but gets its caption from an earlier branch in FromParams.
    /// </summary>
    static readonly HashSet<string> BGameTypes = new()
    {
        FruitSpin,
        MarySlot,
        ZeusSlot,
        TimunMasSlot,
        EgyptQueenSlot,
        CandyRush,
        BigBassSlot,
        DuoFuDuoCai,
        LieHuoYingXiong,
        MineGold,
        Football,
        Apple,
        Mummy,
        Goal,
        Hades,
        Hilo,
        Dragon,
        LegendPK,
        PokerKing,
        Hammer,
        WorldWildCup,
        Limbo,
        SugarCandy,
        Seth2,
    };

    /// <summary>
    /// Null or an unknown code returns false.
    /// </summary>
    public static bool IsBGameType(string? picType) => picType != null && BGameTypes.Contains(picType);
}
