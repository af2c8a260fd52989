/*
 * Extracts operator marquee strings from a payload and hands them to SpinTextData as the operator
 * notices. Parse expects a JSON object whose "12000" key holds an array of rows and keeps each
 * row's non-empty string "text" in order; Apply passes that list on.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using Clone.Core.App;
using Clone.Core.App.Backend;
using Clone.Core.App.Lobby;
using Clone.Core.App.Numbers;
using Clone.Core.App.Wallet;
using Clone.Core.Chat;
using Clone.Core.Chat.Data;
using Clone.Runtime.Chat;
using Clone.Runtime.Windows;
using Newtonsoft.Json.Linq;
using UnityEngine;

namespace Clone.Runtime.Lobby
{
    /// <summary>Reads the operator marquee texts from the 12000 list of a payload.</summary>
    public static class OperatorMarqueeLines
    {
        public static List<string> Parse(JToken data)
        {
            var lines = new List<string>();
            var obj = data as JObject;
            // A non-object payload, or a missing or non-array 12000 entry, yields an empty list,
            // and Apply still passes that empty list to ReplaceOperatorNotices.
            if (obj == null)
            {
                return lines;
            }
            // The invariant culture keeps the key as the plain digits "12000".
            var rows = obj[12000.ToString(CultureInfo.InvariantCulture)] as JArray;
            if (rows == null)
            {
                return lines;
            }
            foreach (JToken row in rows)
            {
                var o = row as JObject;
                // Rows that aren't objects, lack text, or hold a non-string or empty text are
                // skipped, so [{text:"a"},{text:5},{text:""}] gives ["a"].
                string text = o != null && o["text"] != null && o["text"].Type == JTokenType.String
                    ? (string)o["text"] : null;
                if (!string.IsNullOrEmpty(text))
                {
                    lines.Add(text);
                }
            }
            return lines;
        }

        public static void Apply(JToken data) =>
            SpinTextData.Get().ReplaceOperatorNotices(Parse(data));
    }
}
