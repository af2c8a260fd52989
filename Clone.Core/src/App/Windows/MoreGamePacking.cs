/*
 * Arranges a list of entry ids into display rows of one or two entries according to a layout rule,
 * padding an incomplete pair with 0.
 */
using System;
using System.Collections.Generic;

namespace Clone.Core.App.Windows
{
    public static class MoreGamePacking
    {
        public const string Best = "best";
        public const string Small = "s";
        public const string Big = "b";

        /// <summary>
        /// With "best", up to four entries get one row each; with five or more, the first gets its
        /// own row and the rest go in pairs, e.g. [a,b,c,d,e,f] gives [a],[b,c],[d,e],[f,0]. "s"
        /// pairs entries from the start, "b" gives one per row, a null rule means "best", and any
        /// other string yields an empty list.
        /// </summary>
        public static List<int[]> Pack(IReadOnlyList<int> entries, string rule = null)
        {
            if (entries == null)
            {
                throw new ArgumentNullException(nameof(entries));
            }
            rule = rule ?? Best;
            var rows = new List<int[]>();
            if (rule == Best)
            {
                if (entries.Count <= 4)
                {
                    foreach (int e in entries)
                    {
                        rows.Add(new[] { e });
                    }
                }
                else
                {
                    rows.Add(new[] { entries[0] });
                    for (int i = 1; i < entries.Count; i += 2)
                    {
                        rows.Add(new[] { entries[i], i + 1 < entries.Count ? entries[i + 1] : 0 });
                    }
                }
            }
            else if (rule == Small)
            {
                for (int i = 0; i < entries.Count; i += 2)
                {
                    rows.Add(new[] { entries[i], i + 1 < entries.Count ? entries[i + 1] : 0 });
                }
            }
            else if (rule == Big)
            {
                foreach (int e in entries)
                {
                    rows.Add(new[] { e });
                }
            }
            return rows;
        }

        public static List<T> Reverse<T>(IReadOnlyList<T> t)
        {
            // Copies the input first, so the caller's list keeps its original order.
            var list = new List<T>(t);
            list.Reverse();
            return list;
        }
    }
}
