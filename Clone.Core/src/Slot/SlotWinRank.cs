using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Clone.Core.App.Backend;

namespace Clone.Core.Slot
{
    /// <summary>
    /// One row of the game rank list. The id's part before "|" is the user id; the part after it becomes ShowTime.
    /// Record is only read for the day-lucky list.
    /// </summary>
    public sealed class SlotWinRankMember
    {
        public long UserId { get; internal set; }

        public long Score { get; internal set; }

        public string? ShowTime { get; internal set; }

        public bool Record { get; internal set; }
    }

    /// <summary>
    /// The game rank list's query, its parsing and the user-info body.
    /// </summary>
    public static class SlotWinRankData
    {
        public const int DayLucky = 1;

        public const string ListPath = "rank/getGameRankList.do";

        public const string UserInfosPath = "user/getUserInfos.do";

        public static IDictionary<string, string> ListQuery(int rankType, string? dlcName, int roomType, int gameId) =>
            new Dictionary<string, string>
            {
                ["rankType"] = rankType.ToString(CultureInfo.InvariantCulture),
                ["prefix"] = dlcName ?? "",
                ["roomType"] = roomType.ToString(CultureInfo.InvariantCulture),
                ["gameId"] = gameId.ToString(CultureInfo.InvariantCulture)
            };

        /// <summary>
        /// Null when the reply failed or is not for the asked rank type, else the parsed rows. Rows whose id does not start with a user id are skipped.
        /// </summary>
        public static List<SlotWinRankMember>? ParseList(ServerReply? reply, int askedRankType, long nowUnixSeconds, double serverZoneHours)
        {
            // The rank type is checked so a late reply to an earlier query is dropped.
            if (reply == null || !reply.Success || reply.Data == null)
            {
                return null;
            }

            if (reply.Long("rankType") != askedRankType)
            {
                return null;
            }

            var members = new List<SlotWinRankMember>();
            // A missing or non-list members entry yields an empty list, not null.
            if (!reply.Data.TryGet("members", out var raw) || !(raw is System.Collections.IEnumerable rows))
            {
                return members;
            }

            foreach (var row in rows)
            {
                if (!(row is JsonObject o))
                {
                    continue;
                }

                // Non-string ids are converted with invariant culture; a missing id becomes empty
                // and is skipped below.
                var m = o.TryGet("id", out var id) && id is string s ? s : Convert.ToString(id, CultureInfo.InvariantCulture) ?? "";
                var split = m.Split('|');
                // NumberStyles.None rejects signs and spaces, so "-5" or " 5" skip the row.
                if (!long.TryParse(split[0], NumberStyles.None, CultureInfo.InvariantCulture, out var uid))
                {
                    continue;
                }

                members.Add(new SlotWinRankMember
                {
                    UserId = uid,
                    Score = o.TryGet("score", out var s2) && s2 is long l ? l : 0L,
                    ShowTime = split.Length > 1 ? ShowTimeOf(split[1], nowUnixSeconds, serverZoneHours) : null,
                    Record = askedRankType == DayLucky && o.TryGet("record", out var rec) && rec is bool b && b
                });
            }

            return members;
        }

        /// <summary>
        /// A bare seconds part counts from today's midnight (UTC); "dayIndex_second" counts back from the week's Saturday midnight by 6 - dayIndex days.
        /// serverZoneHours is then added. Null when a part does not parse.
        /// </summary>
        public static string? ShowTimeOf(string timePart, long nowUnixSeconds, double serverZoneHours)
        {
            var nowUtc = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc).AddSeconds(nowUnixSeconds);
            var parts = timePart.Split('_');
            DateTime result;
            if (parts.Length > 1)
            {
                if (!int.TryParse(parts[0], NumberStyles.AllowLeadingSign, CultureInfo.InvariantCulture, out var day)
                    || !double.TryParse(parts[1], NumberStyles.Float, CultureInfo.InvariantCulture, out var second))
                {
                    return null;
                }

                // Sunday is 0, so Saturday adds 6 days and Saturday itself adds 0.
                var days = (int)nowUtc.DayOfWeek; // 0 = Sunday .. 6 = Saturday
                var serverNow = nowUtc.Date.AddDays(6 - days);
                // E.g. day 6 and second 3600 gives Saturday 01:00 UTC; day 5 gives Friday 01:00.
                result = serverNow.AddSeconds(second - 86400d * (6 - day));
            }
            else
            {
                if (!double.TryParse(parts[0], NumberStyles.Float, CultureInfo.InvariantCulture, out var second))
                {
                    return null;
                }

                var serverNow = nowUtc.Date;
                result = serverNow.AddSeconds(second);
            }

            // The zone offset is applied after building the UTC time; minutes are kept and seconds
            // dropped.
            return result.AddHours(serverZoneHours).ToString("yyyy/MM/dd HH:mm", CultureInfo.InvariantCulture);
        }

        /// <summary>The ids as a JSON array.</summary>
        public static string UserIdsBody(IEnumerable<long> ids) =>
            "[" + string.Join(",", ids.Select(i => i.ToString(CultureInfo.InvariantCulture))) + "]";
    }
}
