/*
 * Reads a tab-separated table of avatar frame props keyed by propId and answers whether an id is a
 * usable head frame and whether it has an effect. Parse treats the first non-comment line as the
 * header, finds the propId, smallType and hasEffect columns by name, and stores one row per parsed
 * id in a dictionary. Normalise, HasEffect and FramesWithEffect all read that dictionary, and a
 * frame counts as a head frame only when its smallType is 2.
 */
using System;
using System.Collections.Generic;
using System.Globalization;

namespace Clone.Core.App.Windows
{
    public sealed class AvatarFrameRule
    {
        public const long HeadFrameSmallType = 2;

        public const long DefaultFrameId = 4000;

        /// <summary>
        /// SmallType stays null when its cell is missing or not an integer, so such a row never
        /// matches HeadFrameSmallType; HasEffect falls back to 0 in that case.
        /// </summary>
        private struct Row
        {
            public long? SmallType;

            public long HasEffect;
        }

        private readonly Dictionary<long, Row> mRows = new Dictionary<long, Row>();

        public int Count => mRows.Count;

        public static AvatarFrameRule Parse(string text)
        {
            var rule = new AvatarFrameRule();
            if (string.IsNullOrEmpty(text))
            {
                return rule;
            }
            // Drops a leading byte-order mark so that the first header name can match "propId".
            if (text[0] == '\ufeff')
            {
                text = text.Substring(1);
            }
            string[] header = null;
            int idCol = -1;
            int smallTypeCol = -1;
            int effectCol = -1;
            // Splitting on both '\n' and '\r' with empty entries removed handles LF and CRLF line
            // ends and skips blank lines; lines starting with '#' are skipped even before the
            // header.
            foreach (string raw in text.Split(new[] { '\n', '\r' }, StringSplitOptions.RemoveEmptyEntries))
            {
                if (raw.StartsWith("#", StringComparison.Ordinal))
                {
                    continue;
                }
                string[] cells = raw.Split('\t');
                if (header == null)
                {
                    header = cells;
                    // Column names must match exactly, including case and whitespace; a missing
                    // column gives -1, which Cell turns into null.
                    idCol = System.Array.IndexOf(header, "propId");
                    smallTypeCol = System.Array.IndexOf(header, "smallType");
                    effectCol = System.Array.IndexOf(header, "hasEffect");
                    continue;
                }
                long? id = ToInt(Cell(cells, idCol));
                // Rows without a parseable id are ignored, and a repeated id overwrites the
                // earlier row.
                if (!id.HasValue)
                {
                    continue;
                }
                rule.mRows[id.Value] = new Row
                {
                    SmallType = ToInt(Cell(cells, smallTypeCol)),
                    HasEffect = ToInt(Cell(cells, effectCol)).GetValueOrDefault()
                };
            }
            return rule;
        }

        private static string Cell(string[] cells, int i)
        {
            return i >= 0 && i < cells.Length ? cells[i] : null;
        }

        private static long? ToInt(string s)
        {
            if (s == null)
            {
                return null;
            }
            return long.TryParse(s.Trim(), NumberStyles.Integer, CultureInfo.InvariantCulture, out long v)
                ? (long?)v
                : null;
        }

        public long Normalise(long frameId)
        {
            // Unknown ids and rows that are not head frames map to 4000, e.g. a row with smallType
            // 3 normalises to DefaultFrameId.
            return mRows.TryGetValue(frameId, out Row row) && row.SmallType == HeadFrameSmallType
                ? frameId
                : DefaultFrameId;
        }

        public bool HasEffect(long frameId)
        {
            return mRows.TryGetValue(frameId, out Row row) && row.HasEffect != 0;
        }

        public static string EffectPrefabName(long propId)
        {
            return "EffAvatarFrame_" + propId.ToString(CultureInfo.InvariantCulture);
        }

        public IEnumerable<long> FramesWithEffect()
        {
            // Builds a new list sorted ascending, holding the head-frame ids whose hasEffect is
            // nonzero.
            var ids = new List<long>();
            foreach (KeyValuePair<long, Row> kv in mRows)
            {
                if (kv.Value.SmallType == HeadFrameSmallType && kv.Value.HasEffect != 0)
                {
                    ids.Add(kv.Key);
                }
            }
            ids.Sort();
            return ids;
        }
    }
}
