// =====================================================================
// THIS FILE IS GENERATED - DO NOT EDIT BY HAND.
//
// Trailer-list helper used by generated messages that own a
// count-prefixed trailing list.
// =====================================================================
using System.Collections.Generic;
using Clone.Core.Net.Wire;

namespace Clone.Core.Net.Messages
{
    internal static class TrailerList
    {
        public static void Write<T>(WireWriter w, List<T> items, long count, string where)
            where T : WireStruct
        {
            int written = items == null ? 0 : items.Count;
            if (count != written)
            {
                throw new WireFormatException(where + ": the count field says " + count
                    + " but the list has " + written);
            }
            for (int i = 0; i < written; i++)
            {
                w.Pack(items[i]);
            }
        }

        public static List<T> Read<T>(WireReader r, long count)
            where T : WireStruct, new()
        {
            List<T> items = new List<T>();
            for (long i = 1; i <= count; i++)
            {
                items.Add(r.Unpack(new T()));
            }
            return items;
        }
    }
}
