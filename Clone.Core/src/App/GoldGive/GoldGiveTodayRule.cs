using System;
using System.Collections.Generic;

namespace Clone.Core.App.GoldGive
{
    /// <summary>
    ///     The rules a recharge with history is built by, apart from the dialog.
    /// </summary>
    public static class GoldGiveTodayRule
    {
        /// <summary>
        ///     Splits the day's gifts into the id list the pager walks and each member's own gifts.
        /// </summary>
        public static void Group(IList<GoldGiveHistoryInfo> rows, out List<long> ids, out Dictionary<long, List<GoldGiveHistoryInfo>> byUser)
        {
            ids = new List<long>();
            byUser = new Dictionary<long, List<GoldGiveHistoryInfo>>();

            // Only consecutive repeats are folded, so a member whose gifts are split by another's
            // appears twice in ids while byUser still gathers all their rows.
            long last = 0;
            foreach (GoldGiveHistoryInfo row in rows)
            {
                long user = row.receiveUserId;
                // Starting from 0 means a row with user 0 first is never added to ids.
                if (last != user)
                    ids.Add(user);

                List<GoldGiveHistoryInfo> gifts;
                if (!byUser.TryGetValue(user, out gifts))
                    byUser[user] = gifts = new List<GoldGiveHistoryInfo>();

                gifts.Add(row);
                last = user;
            }
        }

        /// <summary>
        ///     Brings the member that just received to the front. Returns where it was, or -1.
        /// </summary>
        public static int MoveToFront<T>(IList<T> list, Func<T, long> userOf, long userId, Action<T> update)
        {
            int index = -1;
            for (int i = 0; i < list.Count; i++)
            {
                if (userOf(list[i]) != userId)
                    continue;

                index = i;
                // The update runs on the match before it is moved, and only on the first match.
                update(list[i]);
                break;
            }

            // -1 for not found and 0 for already first both return without moving anything.
            if (index <= 0)
                return index;

            T hit = list[index];
            // Shifts the earlier items down one place so their order is kept: [a,b,c] with c hit
            // becomes [c,a,b].
            for (int i = index - 1; i >= 0; i--)
                list[i + 1] = list[i];
            list[0] = hit;
            return index;
        }
    }
}
