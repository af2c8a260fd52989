using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;

namespace Clone.Core.App.Props
{
    /// <summary>
    /// One row of the prop table. Columns that a row leaves empty read as null (numbers) or "" (text).
    /// </summary>
    public sealed class ConfigProp
    {
        public long propId;
        public string Name = "";
        public string Desc = "";
        public string Icon = "";
        public long? SmallType;
        public bool ShowBag;
        public long Rarity;

        /// <summary>One of the <see cref="EPropGetAwardShowType"/> values.</summary>
        public int GetAwardShowType;
    }

    /// <summary>
    /// The prop table: tab-separated text whose first row names the columns (propId, name, desc,
    /// icon, smallType, showBag, rarity, getAwardShowType; any order, unknown columns ignored).
    /// Blank lines and lines starting with '#' are skipped.
    /// </summary>
    public sealed class ConfigPropTable
    {
        readonly Dictionary<long, ConfigProp> _rows = new Dictionary<long, ConfigProp>();

        /// <summary>The table's text from the asset's bytes (UTF-8, a byte-order mark dropped).</summary>
        public static string Decode(byte[] bytes)
        {
            if (bytes == null || bytes.Length == 0) return "";
            string text = Encoding.UTF8.GetString(bytes);
            return text.Length > 0 && text[0] == '\uFEFF' ? text.Substring(1) : text;
        }

        public static ConfigPropTable Parse(string text)
        {
            var table = new ConfigPropTable();
            string[] head = null;
            foreach (string raw in (text ?? "").Split('\n'))
            {
                string line = raw.TrimEnd('\r');
                if (line.Length == 0 || line.StartsWith("#", StringComparison.Ordinal)) continue;
                string[] cells = line.Split('\t');
                if (head == null)
                {
                    head = cells;
                    continue;
                }
                string Col(string name)
                {
                    int i = Array.IndexOf(head, name);
                    return i >= 0 && i < cells.Length ? cells[i].Trim() : "";
                }
                long? id = ToInteger(Col("propId"));
                if (id == null) continue;
                // A later row with the same id replaces the earlier one.
                table._rows[id.Value] = new ConfigProp
                {
                    propId = id.Value,
                    Name = Col("name"),
                    Desc = Col("desc"),
                    Icon = Col("icon"),
                    SmallType = ToInteger(Col("smallType")),
                    ShowBag = Col("showBag") == "1" || string.Equals(Col("showBag"), "true", StringComparison.OrdinalIgnoreCase),
                    Rarity = ToInteger(Col("rarity")) ?? 0,
                    GetAwardShowType = (int)(ToInteger(Col("getAwardShowType")) ?? 0),
                };
            }
            return table;
        }

        /// <summary>The row of a prop id, or null when the table has none.</summary>
        public ConfigProp GetPropConfig(long id)
        {
            return _rows.TryGetValue(id, out var row) ? row : null;
        }

        /// <summary>A whole number written in decimal, or null for anything else.</summary>
        public static long? ToInteger(string text)
        {
            if (string.IsNullOrWhiteSpace(text)) return null;
            return long.TryParse(text.Trim(), NumberStyles.AllowLeadingSign, CultureInfo.InvariantCulture, out long v)
                ? v
                : (long?)null;
        }
    }

    /// <summary>One row of the award panel.</summary>
    public sealed class GetAwardEntry
    {
        public long Id { get; }
        public long Num { get; }
        public bool Fly { get; }

        public GetAwardEntry(long propId, long num, bool fly)
        {
            Id = propId;
            Num = num;
            Fly = fly;
        }
    }
}
