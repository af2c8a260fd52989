using System;
using System.Globalization;
using System.Text.RegularExpressions;
using Clone.Core.App.Numbers;

namespace Clone.Core.App.Redeem;

public static class RedeemRules
{
    // Pure rules of the card-redeem views.

    /// <summary>The express operator ids.</summary>
    public static bool IsXJ(int operatorId) => operatorId == 32 || operatorId == 33 || operatorId == 31;

    /// <summary>The detail header sprite per operator, "" for an unknown id.</summary>
    public static string CardSpriteName(int operatorId)
    {
        switch (operatorId)
        {
            case 28: return "vodafone";
            case 29: return "orange";
            case 30: return "etisalat";
            case 34: return "img_dh_fawryk";
            case 31: return "vodafoneXJ";
            case 32: return "orangeXJ";
            case 33: return "etisalatXJ";
            case 35: return "we";
            case 56: return "asiacell";
            case 58: return "korek";
            case 57: return "zain";
            default: return "";
        }
    }

    /// <summary>The card-choice toggle sprite per operator; the default is an empty string.</summary>
    public static string ToggleSpriteName(int operatorId)
    {
        switch (operatorId)
        {
            case 28: return "img_Vodafone_icon_10";
            case 29: return "img_Orange_icon_9";
            case 30: return "ing_Etisalst_icon_8";
            case 34: return "img_Fawry_icon_11";
            case 31: return "img_VodafoneXJ_icon";
            case 32: return "img_OrangeXJ_icon";
            case 33: return "img_EtisalstXJ_icon";
            case 35: return "img_we_icon";
            case 56: return "img_asiacell_icon";
            case 58: return "img_korek_icon";
            case 57: return "img_zain_icon";
            default: return "";
        }
    }

    /// <summary>The operators offered for a nationality; empty for a country with no operators.</summary>
    public static int[] ReminderOperators(string nation)
    {
        switch (nation)
        {
            case "EG": return new[] { 33, 32, 31 };
            case "IQ": return new[] { 56, 57, 58 };
            default: return new int[0];
        }
    }

    /// <summary>The purchase precondition, checked in this exact order: the node is closed, the
    /// tickets cannot cover the price, a guest/password-only redeem needs tickets >= price x
    /// bet-credit, and finally tickets below the minimum control is a second rejection path.</summary>
    public static RedeemPrecondition Precondition(bool isOpen, double curTickets, double realPrice,
        bool isGuestOrPasswordOnly, double guestBet, double minControl, out double targetTickets)
    {
        // targetTickets is the price unless the guest rule raises it, and it is written on every
        // return.
        targetTickets = realPrice;
        if (!isOpen)
        {
            return RedeemPrecondition.NotOpen;
        }
        // Zero or negative tickets fail even when the price is 0.
        if (curTickets <= 0 || curTickets < realPrice)
        {
            return RedeemPrecondition.TicketsShort;
        }
        if (isGuestOrPasswordOnly)
        {
            // Example: price 100 and bet credit 3 give a target of 300 tickets.
            targetTickets = realPrice * guestBet;
        }
        // Written with ! so that a NaN target also fails.
        if (!(curTickets >= targetTickets))
        {
            return RedeemPrecondition.NeedBind;
        }
        // Checked last, so a player short on both counts is reported as NeedBind.
        if (curTickets < minControl)
        {
            return RedeemPrecondition.BelowMinControl;
        }
        return RedeemPrecondition.Ok;
    }

    /// <summary>A priced option is listed when it has inventory, or when it has no order history and no
    /// first-show time limit.</summary>
    public static bool PeriodInventoryAllows(bool hasInventory, long historyOrderCount, bool firstShowTimeLimit)
        => hasInventory || (historyOrderCount == 0 && !firstShowTimeLimit);

    /// <summary>has_inventory given a resolved current period (nil ≡ null).</summary>
    public static bool HasInventory(bool openPeriod, long? currentStock)
    {
        // With no open period, stock is not checked and the option counts as stocked.
        if (!openPeriod)
        {
            return true;
        }
        return currentStock != null && currentStock.Value > 0;
    }

    /// <summary>The schedule-progress row's own visibility bit, given a resolved current period:
    /// containsControlId, replaced by firstShowTimeLimit when the history order count is <= 0.</summary>
    public static bool ScheduleActive(bool openPeriod, bool containsControlId, long historyOrderCount, bool firstShowTimeLimit)
    {
        if (!openPeriod)
        {
            return false;
        }
        bool active = containsControlId;
        // With no orders, firstShowTimeLimit decides and containsControlId is ignored.
        if (historyOrderCount <= 0)
        {
            active = firstShowTimeLimit;
        }
        return active;
    }

    /// <summary>The schedule bar fill: max <= 0 or cur <= 0 give 0, otherwise cur/max (cur > max is
    /// not special-cased).</summary>
    public static double ScheduleFill(long max, long cur)
    {
        if (max <= 0 || cur <= 0)
        {
            return 0;
        }
        // Example: 30 of 40 gives 0.75; 50 of 40 gives 1.25.
        return (double)cur / (double)max;
    }

    /// <summary>The percentage label text: fill x 100 with no decimals, then "%".</summary>
    public static string SchedulePercentText(double fill)
    {
        return NumberUtil.NumToFixed(fill * 100.0, 0) + "%";
    }

    /// <summary>Server seconds to an HH:mm:ss (00 sep 00 sep 00 when the floored value is <= 0).</summary>
    public static string Second2HHMMSS(double second, string sep = ":")
    {
        // Example: 3725.9 floors to 3725 and gives "01:02:05"; 100 hours or more gives three hour
        // digits.
        int value = (int)Math.Floor(second);
        if (value <= 0)
        {
            return "00" + sep + "00" + sep + "00";
        }
        int hours = value / 3600;
        int minutes = value / 60 % 60;
        int seconds = value % 60;
        return hours.ToString("00", CultureInfo.InvariantCulture)
            + sep + minutes.ToString("00", CultureInfo.InvariantCulture)
            + sep + seconds.ToString("00", CultureInfo.InvariantCulture);
    }

    /// <summary>Parses one order state: null and anything outside {-1..4, 6} become -1 (unknown).</summary>
    public static int ParseRecordState(long? raw)
    {
        if (raw == null)
        {
            return -1;
        }
        long value = raw.Value;
        // 5 falls in the gap and becomes unknown.
        if (value >= -1 && value <= 4 || value == 6)
        {
            // The range check makes the cast to int lossless.
            return (int)raw.Value;
        }
        return -1;
    }

    /// <summary>Per-state display: unknown shows as failed; red and the error icon for 3 and 4, the OK
    /// icon for 2.</summary>
    public static RedeemRecordStyle RecordStyle(int state)
    {
        if (state == -1)
        {
            // Unknown is shown as state 3, so the returned State is 3 and not -1.
            state = 3;
        }
        bool failing = state == 3;
        bool cancelled = state == 4;
        string status;
        switch (state)
        {
            case 0: status = "未处理"; break;
            case 1: status = "处理中"; break;
            case 2: status = "成功"; break;
            case 3: status = "失败"; break;
            case 4: status = "取消"; break;
            case 6: status = "已发放"; break;
            // Unreachable from ParseRecordState output, but another caller could pass any state.
            default: status = "Error"; break;
        }
        return new RedeemRecordStyle
        {
            State = state,
            TextKey = status,
            Red = failing || cancelled,
            OkIcon = state == 2,
            ErrorIcon = cancelled || failing,
        };
    }

    /// <summary>The exchanged-phone label: the phone, plus the email on a new line only when non-empty.</summary>
    public static string RecordPhoneText(string phone, string email)
    {
        string text = phone ?? "";
        if (!string.IsNullOrEmpty(email))
        {
            // the order record's phone and email fields, "\n" between
            text = text + "\n" + email;
        }
        return text;
    }

    /// <summary>The tax line shows for operator ids below 31.</summary>
    public static bool ShowTax(int operatorId)
    {
        // Operator ids 28 to 30 show tax; 31 and above, including the express ids 31 to 33, do
        // not.
        return operatorId < 31;
    }

    /// <summary>The text-fields row: 0 with an email box; otherwise 66 when the tax line is hidden.</summary>
    public static float TextFieldsY(bool showTax, bool needEmail)
    {
        if (needEmail)
        {
            return 0f;
        }
        // The email box wins: with it the row is at 0 whatever the tax setting.
        return !showTax ? 66f : 0f;
    }

    /// <summary>True for the express operators.</summary>
    public static bool ShowXJTip(int operatorId)
    {
        return IsXJ(operatorId);
    }

    /// <summary>Whole-string email pattern.</summary>
    private static readonly Regex EmailPattern =
        new Regex("^[A-Za-z0-9_\\-.]+@[A-Za-z0-9_\\-.]+[A-Za-z0-9]+$", RegexOptions.CultureInvariant);

    /// <summary>An empty value is invalid; otherwise the pattern decides.</summary>
    public static bool IsValidEmail(string mail)
    {
        if (string.IsNullOrEmpty(mail))
        {
            return false;
        }
        return EmailPattern.IsMatch(mail);
    }

    /// <summary>
    /// Parses a phone field as a number: surrounding whitespace is allowed, as are a leading sign,
    /// decimals and an exponent. Null when empty or not a number.
    /// </summary>
    public static double? ParsePhone(string text)
    {
        if (string.IsNullOrWhiteSpace(text))
        {
            return null;
        }
        // NumberStyles.Float takes signs, decimals and exponents but no thousands separators, so
        // "1e3" gives 1000.
        if (!double.TryParse(
                text.Trim(),
                NumberStyles.Float,
                CultureInfo.InvariantCulture, out double number))
        {
            return null;
        }
        // The result is a double, so a long phone number can lose digits and leading zeros.
        return number;
    }

    /// <summary>Title and scroll x offsets: 80 and 95 with notices, 0 without.</summary>
    public static void NoticeLayoutX(bool hasNotices, out float titleX, out float scrollX)
    {
        titleX = hasNotices ? 80f : 0f;
        scrollX = hasNotices ? 95f : 0f;
    }
}
