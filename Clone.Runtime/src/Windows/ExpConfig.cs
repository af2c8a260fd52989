using System;
using System.Collections.Generic;
using System.Globalization;
using Clone.Core.App;
using Clone.Core.App.Props;
using UnityEngine;

namespace Clone.Runtime.Windows
{
    /// <summary>
    /// The game-info API 104006 `exp` field is exp TOTAL, and `level` must be
    /// derived from it (GameInfoData.lua: RecursionCalcLevel over UserConfig/level:
    /// the level whose band CONTAINS exp, top band's level when past the cap). Bands
    /// from CloneExpConfig {level -> exp}: floor = previous band's exp (or 0), cap =
    /// this band's exp. e.g. exp 132757 lands in {level 3, exp 250000} => level 3.
    /// </summary>
    public static class ExpConfig
    {
        public const string ResourceName = "CloneExpConfig";

        /// <summary>
        /// Null means the table has not been loaded yet; a missing asset caches an empty list, so
        /// the load and warning run once per domain.
        /// </summary>
        static List<(int level, long exp)> sRows;

        /// <summary>
        /// Clears the cache at subsystem registration so a play session with domain reload disabled
        /// reloads the table instead of reusing the last one.
        /// </summary>
        [RuntimeInitializeOnLoadMethod(RuntimeInitializeLoadType.SubsystemRegistration)]
        static void ResetStatics() => sRows = null;

        static List<(int level, long exp)> Rows
        {
            get
            {
                if (sRows != null) return sRows;
                sRows = new List<(int level, long exp)>();
                var ta = Resources.Load<TextAsset>(ResourceName);
                if (ta == null)
                {
                    Debug.LogWarning(
                        "[Clone windows] exp table missing (run client/Tools/import_all.cmd)");
                    return sRows;
                }
                // Replaces the empty placeholder set above only once the asset has loaded.
                sRows = Parse(ConfigPropTable.Decode(ta.bytes));   // accepts .tsv text
                return sRows;
            }
        }

        public static List<(int level, long exp)> Parse(string text)
        {
            var rows = new List<(int level, long exp)>();
            string[] colNames = null;
            foreach (var line in text.Split('\n'))
            {
                var s = line.TrimEnd('\r');
                if (s.Length == 0 || s.StartsWith("#", StringComparison.Ordinal)) continue;
                var cols = s.Split('\t');
                // The first non-blank, non-comment line is the header; every later line is a data
                // row read by column name, so column order is free.
                if (colNames == null)
                {
                    colNames = cols;
                    continue;
                }
                int li = Array.IndexOf(colNames, "level");
                int xi = Array.IndexOf(colNames, "exp");
                // A table without "level" or "exp" columns, or a short row, yields no row instead
                // of an index error.
                if (li < 0 || xi < 0 || li >= cols.Length || xi >= cols.Length) continue;
                // Rows whose level or exp does not parse as an invariant-culture integer are
                // dropped silently.
                if (int.TryParse(cols[li], NumberStyles.Integer,
                        CultureInfo.InvariantCulture, out int level)
                    && long.TryParse(cols[xi], NumberStyles.Integer,
                        CultureInfo.InvariantCulture, out long exp))
                    rows.Add((level, exp));
            }
            return rows;
        }

        /// <summary>Level for total <paramref name="exp"/>; 1 when nothing qualifies.</summary>
        public static int Level(long exp)
            => Level(exp, Rows);

        /// <summary>
        /// Rows are scanned in file order, so the table must be sorted by ascending exp for the
        /// band lookup to hold.
        /// </summary>
        public static int Level(long exp, List<(int level, long exp)> rows)
        {
            // An empty table gives level 1.
            int lv = 1;
            foreach (var r in rows)
            {
                lv = r.level;
                // The first cap above exp decides: with rows {1,100},{2,300}, exp 100 gives level
                // 2 and exp 99 gives level 1.
                if (exp < r.exp) return lv;   // falls in this band
            }
            // At or past the last cap the top row's level stands, e.g. exp 300 gives level 2.
            return lv;                        // past the top cap
        }
    }
}
