using System;
using System.Collections.Generic;
using Clone.Core.App.Props;

namespace Clone.Core.App.Shop;

/// <summary>
/// Rules of the skin shop panel: which configured skins are listed, the toggle filter, the sort,
/// and the per-item state.
/// </summary>
public static class ShopSkinRules
{
    /// <summary>The all-toggle.</summary>
    public const int All = -1;

    // Rarity of limited skins, shown as image only.
    public const long RarityLimited = 5;

    // Configured skin types.
    public const long BalootGameBg = 5;
    public const long LudoGameBg = 7;
    public const long ChessBg = 13;

    public const long DominoGameBg = 10;
    public const long DominoCard = 11;
    public const long Dice = 8;
    public const long HeadFrame = 2;
    /// <summary>Chat bubble frames.</summary>
    public const long ChatBubbleFrame = 1;
    public const long Other = 99;

    /// <summary>The toggle a configured skin type is listed under, null for a type no toggle lists.</summary>
    public static int? ToggleOf(long skinType)
    {
        switch (skinType)
        {
            // All (-1) maps to itself, so asking for the all-toggle's own type gives All.
            case All: return All;
            // Game background types 5, 7, 10 and 13 all list under toggle 1.
            case BalootGameBg:
            case LudoGameBg:
            case DominoGameBg:
            case ChessBg:
                return 1;
            case DominoCard:
                return 2;
            case Dice:
                return 3;
            case HeadFrame:
                return 4;
            case ChatBubbleFrame:
                return 5;
            case Other:
                return 6;
            // A type that no case covers returns null and is left out of every toggle but All.
            default: return null;
        }
    }

    /// <summary>Filters the config rows: an event row is kept only when isWindowsOrMobile is false; any
    /// other row needs MinRankLevel 0 unless the rank match is open.</summary>
    public static List<SkinConfigItem> AcceptRows(IEnumerable<SkinConfigItem> rows, bool isWindowsOrMobile, bool openRankMatch)
    {
        List<SkinConfigItem> accepted = new List<SkinConfigItem>();
        foreach (SkinConfigItem row in rows)
        {
            // Event rows skip the rank check and are kept only when isWindowsOrMobile is false.
            if (row.ActivityId != 0)
            {
                if (!isWindowsOrMobile)
                {
                    accepted.Add(row);
                }
            }
            else if ((row.MinRankLevel == 0 && (!openRankMatch)) || (openRankMatch))
            {
                accepted.Add(row);
            }
        }
        return accepted;
    }

    /// <summary>For each row whose prop is unknown, removes the first row with the same prop id.</summary>
    public static List<SkinConfigItem> DropUnknown(IList<SkinConfigItem> rows, Func<long, ConfigProp> prop)
    {
        // Scanning the input while removing from the copy removes one row per unknown row, first
        // match first, even with duplicate ids.
        List<SkinConfigItem> list = new List<SkinConfigItem>(rows);
        for (int index = 0; index < rows.Count; index++)
        {
            if (prop(rows[index].PropId) == null)
            {
                for (int i = 0; i < list.Count; i++)
                {
                    if (list[i].PropId == rows[index].PropId)
                    {
                        list.RemoveAt(i);
                        break;
                    }
                }
            }
        }
        return list;
    }

    /// <summary>The rows of one toggle, sorted by rarity and reversed; the all-toggle returns the rows
    /// unsorted.</summary>
    public static List<SkinConfigItem> Panel(IList<SkinConfigItem> ready, int toggleType, Func<long, ConfigProp> prop)
    {
        if (toggleType == All)
        {
            // A copy is returned, so the caller may change it without touching ready.
            return new List<SkinConfigItem>(ready);
        }
        List<SkinConfigItem> filtered = new List<SkinConfigItem>();
        foreach (SkinConfigItem item in ready)
        {
            int? toggle = ToggleOf(item.SkinType);
            if (toggle != null && toggle.Value == toggleType)
            {
                filtered.Add(item);
            }
        }
        // A missing prop sorts with rarity 0.
        QuickSort(filtered, 0, filtered.Count - 1, v => prop(v.PropId)?.Rarity ?? 0);
        // The ascending sort is reversed, so the highest rarity comes first; quicksort does not
        // keep the order of equal rarities.
        filtered.Reverse();
        return filtered;
    }

    /// <summary>In-place quicksort of list[left..right] by the selected key.</summary>
    public static void QuickSort<T>(IList<T> list, int left, int right, Func<T, long> selector)
    {
        if (left >= right)
        {
            return;
        }
        int index = Partition(list, left, right, selector);
        // The pivot's own slot lies in either part, so both ranges are recursed.
        if (left < index - 1)
        {
            QuickSort(list, left, index - 1, selector);
        }
        // Always true here, because left < right was checked on entry.
        if (left < right)
        {
            QuickSort(list, index, right, selector);
        }
    }

    /// <summary>Partition around the middle element's key; returns the start of the right part.</summary>
    private static int Partition<T>(IList<T> list, int left, int right, Func<T, long> selector)
    {
        // The middle pivot avoids the worst case on input that is already sorted.
        int pivot = left + (right - left) / 2;
        int highIndex = right;
        int lowIndex = left;
        long pivotKey = selector(list[pivot]);
        do
        {
            // The scans stop at the pivot key, so they cannot run past the range.
            while (selector(list[lowIndex]) < pivotKey)
            {
                lowIndex++;
            }
            while (selector(list[highIndex]) > pivotKey)
            {
                highIndex--;
            }
            if (lowIndex <= highIndex)
            {
                T swap = list[lowIndex];
                list[lowIndex] = list[highIndex];
                list[highIndex] = swap;
                lowIndex++;
                highIndex--;
            }
        } while (lowIndex <= highIndex);
        // Everything before lowIndex is <= the pivot key and everything from it on is >=.
        return lowIndex;
    }

    /// <summary>Whole days in the given seconds.</summary>
    public static long Days(long seconds) => seconds / 86400;

    /// <summary>The panel state of one configured skin.</summary>
    public static ShopSkinItemState ItemState(SkinConfigItem info, ConfigProp prop, bool activityActive, long? selfGrade)
    {
        // LimitedGp starts true and stays so on every path that is not cleared below.
        ShopSkinItemState s = new ShopSkinItemState { LimitedGp = true };
        if (prop == null)
        {
            s.NoConfig = true;
            return s;
        }
        s.Rarity = prop.Rarity;
        // Days stays -1 when no validity time is set.
        if (info.ValidateTime != null)
        {
            s.Days = Days(info.ValidateTime.Value);
        }
        // Event skins return before the rarity and grade checks.
        if (info.ActivityId != 0)
        {
            // Event skins: an active event shows the go-get part, otherwise the image only.
            if (activityActive)
            {
                s.LimitedGp = false;
                s.GoGetGp = true;
            }
            else
            {
                s.AloneImage = true;
            }
            return s;
        }
        // Limited-rarity skins are never priced.
        if (prop.Rarity == RarityLimited)
        {
            s.AloneImage = true;
            return s;
        }
        // A null MinRankLevel skips the grade gate entirely.
        if (info.MinRankLevel != null && !MeetsGrade(info.MinRankLevel.Value, selfGrade, s))
        {
            return s;
        }
        s.ShowPrice = true;
        s.PriceGp = true;
        s.LimitedGp = false;
        return s;
    }

    /// <summary>Grade gate: an unknown grade blocks the price; otherwise the grade limit is shown or cleared.</summary>
    private static bool MeetsGrade(long required, long? grade, ShopSkinItemState s)
    {
        // An unknown grade returns before any flag changes, so LimitedGp stays true and no price
        // shows.
        if (grade == null)
        {
            return false;
        }
        s.LimitedGp = false;
        if (grade.Value >= required)
        {
            s.LimitedGradeGp = false;
            return true;
        }
        s.AloneImage = true;
        s.LimitedGradeGp = true;
        return false;
    }
}

/// <summary>
/// One configured skin row.
/// </summary>
public sealed class SkinConfigItem
{
    public long PropId;
    public long Price;
    public long SkinType;
    public long ActivityId;
    public long? ValidateTime;
    public long? MinRankLevel;
}

/// <summary>Which parts of one skin item are shown.</summary>
public sealed class ShopSkinItemState
{
    /// <summary>No config prop for the skin.</summary>
    public bool NoConfig;
    public long Rarity = -1;
    /// <summary>Whole days of validity, -1 when not set.</summary>
    public long Days = -1;
    public bool PriceGp;
    public bool GoGetGp;
    public bool LimitedGp;
    public bool LimitedGradeGp;
    public bool BtnDetail;
    public bool AloneImage;
    public bool ShowPrice;       // the item can be bought
}
