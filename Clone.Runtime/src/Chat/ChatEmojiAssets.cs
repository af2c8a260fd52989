using System;
using System.Collections.Generic;
using System.Globalization;
using Spine.Unity;
using UnityEngine;

namespace Clone.Runtime.Chat
{
    /// <summary>
    /// The chat emotes: the emoji table (imported as the TextAsset <c>CloneChatEmoji</c>, tab-separated
    /// with the columns id, type and name: the emoji's id, the emote skeleton it plays in and the
    /// animation) and the emote skeletons by type.
    /// </summary>
    public static class ChatEmojiAssets
    {
        public const string ResourceName = "CloneChatEmoji";

        /// <summary>The emote skeleton of a type is the asset <c>ChatEmoji_&lt;type&gt;</c>.</summary>
        public const string SkeletonPrefix = "ChatEmoji_";

        static Dictionary<int, (int Type, string Name)> sTable;

        [RuntimeInitializeOnLoadMethod(RuntimeInitializeLoadType.SubsystemRegistration)]
        static void ResetStatics() => sTable = null;

        /// <summary>Emoji id → emote, in file order; empty (with one warning) when the table was not imported.</summary>
        public static IReadOnlyDictionary<int, (int Type, string Name)> Table
        {
            get
            {
                if (sTable != null) return sTable;
                sTable = new Dictionary<int, (int Type, string Name)>();
                var ta = Resources.Load<TextAsset>(ResourceName);
                if (ta == null)
                {
                    Debug.LogWarning("[Clone chat] emoji table " + ResourceName + " missing");
                    return sTable;
                }
                sTable = Parse(ta.text);
                return sTable;
            }
        }

        /// <summary>The first line names the columns; a row whose id or type is not a number is skipped.</summary>
        public static Dictionary<int, (int Type, string Name)> Parse(string text)
        {
            var table = new Dictionary<int, (int Type, string Name)>();
            string[] colNames = null;
            foreach (var line in text.Split('\n'))
            {
                var s = line.TrimEnd('\r');
                if (s.Length == 0 || s.StartsWith("#", StringComparison.Ordinal)) continue;
                var cols = s.Split('\t');
                if (colNames == null)
                {
                    colNames = cols;
                    continue;
                }
                int ii = Array.IndexOf(colNames, "id");
                int ti = Array.IndexOf(colNames, "type");
                int ni = Array.IndexOf(colNames, "name");
                if (ii < 0 || ti < 0 || ni < 0 || ii >= cols.Length || ti >= cols.Length || ni >= cols.Length) continue;
                if (int.TryParse(cols[ii], NumberStyles.Integer, CultureInfo.InvariantCulture, out int id)
                    && int.TryParse(cols[ti], NumberStyles.Integer, CultureInfo.InvariantCulture, out int type))
                    table[id] = (type, cols[ni]);
            }
            return table;
        }

        /// <summary>The emote skeleton of <paramref name="type"/>; null when it is not in the build.</summary>
        public static SkeletonDataAsset LoadEmoji(int type)
        {
            var data = Resources.Load<SkeletonDataAsset>(SkeletonPrefix + type.ToString(CultureInfo.InvariantCulture));
            if (data == null) Debug.LogWarning("[Clone chat] no emote skeleton " + SkeletonPrefix + type);
            return data;
        }
    }
}
