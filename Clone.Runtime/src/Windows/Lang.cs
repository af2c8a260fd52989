using System;
using System.Collections.Generic;
using UnityEngine;

namespace Clone.Runtime.Windows
{
    /// <summary>Runtime translation lookup: the key → ar table emitted by
    /// Tools/xlsx_to_language_table.py into Resources/CloneLanguage.bytes.</summary>
    public static class Lang
    {
        public const string ResourceName = "CloneLanguage";

        static Dictionary<string, string> sAr;

        /// <summary>Returns the Arabic (window-language) value for a key;
        /// the key itself when the table or the key is unknown.</summary>
        public static string Tr(string key)
        {
            if (key == null)
                return "";
            Load();
            // An unknown key returns the key itself, so untranslated text still shows something
            // readable.
            return sAr.TryGetValue(key, out string ar) ? ar : key;
        }

        /// <summary>Like UI.Language1.lua: the 阿语 value with {1}/{2} replaced.</summary>
        public static string Tr(string key, params object[] args)
        {
            string result = Tr(key);
            for (int i = 0; i < args.Length; i++)
                result = result.Replace("{" + (i + 1) + "}", args[i]?.ToString() ?? "");
            return result;
        }

        public static bool Has(string key)
        {
            Load();
            // Load comes first so the table exists even for a null key.
            return key != null && sAr.ContainsKey(key);
        }

        static void Load()
        {
            if (sAr != null)
                return;
            // The table is created before the resource check, so a missing asset gives an empty
            // table and is never loaded again.
            sAr = new Dictionary<string, string>();

            TextAsset asset = Resources.Load<TextAsset>(ResourceName);
            if (asset == null)
            {
                Debug.LogWarning("[Clone windows] language table missing " +
                    "(run client/Tools/import_all.cmd)");
                return;
            }

            string text = System.Text.Encoding.UTF8.GetString(asset.bytes);
            if (text.Length > 0 && text[0] == '\uFEFF') // strip UTF-8 BOM
                text = text.Substring(1);

            bool isHeader = true;
            foreach (string raw in text.Split('\n'))
            {
                string line = raw.TrimEnd('\r');
                if (line.Length == 0)
                    continue;
                // The first non-empty line is skipped as the header, whatever it holds.
                if (isHeader) // 简中key | key | 英语 | 阿语
                {
                    isHeader = false;
                    continue;
                }
                string[] col = line.Split('\t');
                if (col.Length < 4)
                    continue;
                // The second column is the lookup key and the fourth the value; rows with fewer
                // than four columns are skipped.
                string chinese = col[1];
                // first occurrence wins (later duplicates only fill sheet gaps)
                if (chinese.Length > 0 && col[3].Length > 0 && !sAr.ContainsKey(chinese))
                    sAr[chinese] = col[3].Replace("<n>", "\n");
            }
        }
    }
}
