using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.IO;
using System.Text;
using Clone.Core.App.Backend;
using Clone.Core.Chat.Wire;
using Clone.Core.Net.Messages;
using Clone.Core.Net.Wire;

namespace Clone.Core.Net.Live
{
    /// <summary>Which way a message travels on the wire — client → server, or server → client.</summary>
    public enum WireDirection
    {
        ClientToServer = 0,
        ServerToClient = 1
    }

    /// <summary>
    /// What identifies a message on the wire: the module it was declared in, which way it travels,
    /// and the 16-bit msgID. The id alone is not unique: several modules reuse the same id.
    /// </summary>
    public readonly struct MsgKey : IEquatable<MsgKey>
    {
        public MsgKey(string module, WireDirection dir, ushort msgId)
        {
            // The module is normalized on construction, so "net_cs_game.lua" and "net_cs_game"
            // build equal keys.
            Module = WireRegistry.NormalizeModule(module);
            Dir = dir;
            MsgId = msgId;
        }

        /// <summary>The normalized name — WireRegistry.NormalizeModule guarantees no ".lua" suffix.</summary>
        public string Module { get; }
        public WireDirection Dir { get; }
        public ushort MsgId { get; }

        public bool Equals(MsgKey other)
        {
            // Module compares ignoring case, and the hash below uses the same comparer so equal
            // keys hash alike.
            return Dir == other.Dir && MsgId == other.MsgId
                && string.Equals(Module, other.Module, StringComparison.OrdinalIgnoreCase);
        }
        public override bool Equals(object obj) { return obj is MsgKey && Equals((MsgKey)obj); }
        public override int GetHashCode()
        {
            int h = Module == null ? 0 : StringComparer.OrdinalIgnoreCase.GetHashCode(Module);
            // Example: for module hash h, ServerToClient and id 0x0010, the result is
            // ((h*397)^1)*397^16.
            return (h * 397 ^ (int)Dir) * 397 ^ MsgId;
        }
        public override string ToString()
        {
            return Module + " " + (Dir == WireDirection.ClientToServer ? "C->S" : "S->C")
                + " 0x" + MsgId.ToString("X4", CultureInfo.InvariantCulture);
        }
    }

    /// <summary>One row of the registry: a (module, direction, id) key and the catalog class it is.</summary>
    public sealed class WireRegistryEntry
    {
        internal WireRegistryEntry(MsgKey key, string className)
        {
            Key = key;
            ClassName = className;
        }

        public MsgKey Key { get; }

        /// <summary>The fully-qualified catalog class to instantiate.</summary>
        public string ClassName { get; }

        public override string ToString() { return Key + " " + ClassName; }
    }

    /// <summary>The registry table failed to parse or validate.</summary>
    public sealed class WireRegistryException : Exception
    {
        public WireRegistryException(string message) : base(message) {}
    }

    /// <summary>
    /// The (module, C2S|S2C, msgID) → catalog-class mapping, loaded from a table, and the check that
    /// the table agrees with the message catalog.
    /// </summary>
    public sealed class WireRegistry
    {
        readonly ReadOnlyCollection<WireRegistryEntry> _view;

        WireRegistry()
        {
            // The view wraps the live list, so entries added during Parse show through it without
            // a copy.
            _view = _entries.AsReadOnly();
        }

        readonly Dictionary<MsgKey, WireRegistryEntry> _byKey = new Dictionary<MsgKey, WireRegistryEntry>();
        readonly List<WireRegistryEntry> _entries = new List<WireRegistryEntry>();

        /// <summary>Every entry, in the order the table gave them, read-only.</summary>
        public IReadOnlyList<WireRegistryEntry> Entries { get { return _view; } }
        public int Count { get { return _entries.Count; } }

        /// <summary>"net_cs_game.lua" → "net_cs_game": the module key the catalog uses.</summary>
        public static string NormalizeModule(string module)
        {
            // Null passes through, so a key built from a null module compares equal only to
            // another null module.
            if (module == null) return null;
            string m = module.Trim();
            if (m.EndsWith(".lua", StringComparison.OrdinalIgnoreCase))
                m = m.Substring(0, m.Length - 4);
            return m;
        }

        // ---------------------------------------------------------------- loading

        public static WireRegistry Load(string path)
        {
            if (path == null) throw new ArgumentNullException("path");
            return Parse(File.ReadAllText(path));
        }

        /// <summary>
        /// The table is a JSON array of rows, or an object with an "entries" array. Fields:
        ///   module  — "net_cs_game" or "net_cs_game.lua" (both land on one key)
        ///   dir     — "C2S" / "S2C" / "ClientToServer" / "ServerToClient"
        ///   msgId   — JSON number, or text in decimal or 0x-hex
        ///   class   — fully-qualified catalog class
        /// </summary>
        public static WireRegistry Parse(string json)
        {
            if (json == null) throw new ArgumentNullException("json");

            object root;
            try { root = ChatJsonReader.Parse(json); }
            catch (ChatFormatException ex) { throw new WireRegistryException("the registry table is not JSON: " + ex.Message); }

            JsonArray rows = root as JsonArray;
            JsonObject obj = root as JsonObject;
            // An array at the root is taken as is; only an object is searched for "entries".
            if (rows == null && obj != null)
            {
                object list;
                if (!obj.TryGet("entries", out list)) throw new WireRegistryException("the registry table has no \"entries\" array");
                rows = list as JsonArray;
            }
            if (rows == null) throw new WireRegistryException("the registry table must be an array of entries, or an object with an \"entries\" array");

            var reg = new WireRegistry();
            for (int i = 0; i < rows.Count; i++)
            {
                JsonObject row = rows[i] as JsonObject;
                if (row == null) throw new WireRegistryException("entry " + i + " is not an object");
                // Rows are added in table order; the first duplicate key stops the whole load.
                reg.Add(ReadEntry(row, i), i);
            }
            return reg;
        }

        // ---------------------------------------------------------------- queries

        public bool TryGet(MsgKey key, out WireRegistryEntry entry)
        {
            return _byKey.TryGetValue(key, out entry);
        }

        public bool TryGet(string module, WireDirection dir, ushort msgId, out WireRegistryEntry entry)
        {
            return _byKey.TryGetValue(new MsgKey(module, dir, msgId), out entry);
        }

        public bool Contains(string module, WireDirection dir, ushort msgId)
        {
            return _byKey.ContainsKey(new MsgKey(module, dir, msgId));
        }

        /// <summary>Every entry carrying this id, both directions and every module — more than one is routine.</summary>
        public List<WireRegistryEntry> WithId(ushort msgId)
        {
            var hits = new List<WireRegistryEntry>();
            foreach (WireRegistryEntry e in _entries) if (e.Key.MsgId == msgId) hits.Add(e);
            return hits;
        }

        /// <summary>Every entry a given module declares, in table order.</summary>
        public List<WireRegistryEntry> ForModule(string module)
        {
            string key = NormalizeModule(module);
            var hits = new List<WireRegistryEntry>();
            foreach (WireRegistryEntry e in _entries)
                if (string.Equals(e.Key.Module, key, StringComparison.OrdinalIgnoreCase)) hits.Add(e);
            return hits;
        }

        /// <summary>
        /// A fresh instance of the entry's class, typed as the message it is. Null if the key is not
        /// registered, or the row names a class that is absent or is not a message.
        /// </summary>
        public NetMsg Create(MsgKey key)
        {
            WireRegistryEntry entry;
            if (!_byKey.TryGetValue(key, out entry)) return null;
            // The cast yields null when the class exists but is only a struct, matching the
            // summary.
            return WireCatalog.Create(entry.ClassName) as NetMsg;
        }

        // ---------------------------------------------------------------- validation

        /// <summary>
        /// Check every row against the catalog, naming every disagreement: a missing class, a struct
        /// keyed as a message, a catalog msgID that contradicts the table, a class that lives in another
        /// module. Never throws on a disagreement.
        /// </summary>
        public List<string> Validate()
        {
            var faults = new List<string>();
            foreach (WireRegistryEntry entry in _entries)
            {
                WireStruct s = WireCatalog.Create(entry.ClassName);
                NetMsg m = s as NetMsg;
                if (s == null) faults.Add(entry + ": the catalog has no class " + entry.ClassName);
                else if (m == null) faults.Add(entry + ": " + entry.ClassName + " is a struct, not a message");
                else
                {
                    if (m.WireMsgId != entry.Key.MsgId)
                        faults.Add(entry + ": the class carries msgID 0x"
                            + m.WireMsgId.ToString("X4", CultureInfo.InvariantCulture));
                    // Module names are normalized on both sides, so a ".lua" suffix from the
                    // catalog does not count as a mismatch.
                    string owner = NormalizeModule(WireCatalog.ModuleOf(entry.ClassName));
                    if (!string.Equals(owner, entry.Key.Module, StringComparison.OrdinalIgnoreCase))
                        faults.Add(entry + ": the class lives in module " + owner);
                }
            }
            return faults;
        }

        // ---------------------------------------------------------------- internals

        void Add(WireRegistryEntry entry, int row)
        {
            // One class per key: a repeated key is an error, not a replacement of the earlier row.
            if (_byKey.ContainsKey(entry.Key))
                throw new WireRegistryException("entry " + row + ": the key " + entry.Key + " is already registered ("
                    + _byKey[entry.Key].ClassName + "); one class per key");
            _byKey[entry.Key] = entry;
            _entries.Add(entry);
        }

        static WireRegistryEntry ReadEntry(JsonObject row, int index)
        {
            string module = Text(row, index, "module", "module");
            // Several spellings are accepted; the first one present and non-null wins, in the
            // order listed.
            string cls    = Text(row, index, "class",  "class", "className", "name");
            if (string.IsNullOrWhiteSpace(module)) throw new WireRegistryException("entry " + index + ": module is empty");
            if (string.IsNullOrWhiteSpace(cls))    throw new WireRegistryException("entry " + index + ": class is empty");
            WireDirection dir = ReadDirection(Text(row, index, "dir", "dir", "direction"), index);
            ushort msgId = ReadId(Raw(row, index, "msgId", "msgId", "msgID", "id"), index);
            return new WireRegistryEntry(new MsgKey(module, dir, msgId), cls);
        }

        static object Raw(JsonObject row, int index, string what, params string[] names)
        {
            // A field present but null counts as absent, so the next spelling is tried.
            foreach (string n in names) { object v; if (row.TryGet(n, out v) && v != null) return v; }
            throw new WireRegistryException("entry " + index + ": no " + what);
        }

        static string Text(JsonObject row, int index, string what, params string[] names)
        {
            object v = Raw(row, index, what, names);
            string s = v as string;
            if (s == null) throw new WireRegistryException("entry " + index + ": " + what + " must be text");
            return s;
        }

        static WireDirection ReadDirection(string text, int index)
        {
            // Fold case and separators so "C->S", "c2s" and "Client-To-Server" agree.
            var sb = new StringBuilder();
            // Only letters and digits survive: "C->S" becomes "cs" and "Client-To-Server" becomes
            // "clienttoserver".
            foreach (char c in text) if (char.IsLetterOrDigit(c)) sb.Append(char.ToLowerInvariant(c));
            switch (sb.ToString())
            {
                case "c2s": case "cs": case "clienttoserver": return WireDirection.ClientToServer;
                case "s2c": case "sc": case "servertoclient": return WireDirection.ServerToClient;
                default: throw new WireRegistryException("entry " + index + ": direction \"" + text + "\" is neither C2S nor S2C");
            }
        }

        static ushort ReadId(object raw, int index)
        {
            long value;
            if (raw is long) value = (long)raw;
            else if (raw is double && Math.Floor((double)raw) == (double)raw) value = (long)(double)raw;
            else if (raw is string)
            {
                // decimal or 0x-hex
                string s = ((string)raw).Trim();
                bool ok;
                if (s.StartsWith("0x", StringComparison.OrdinalIgnoreCase))
                    ok = long.TryParse(s.Substring(2), NumberStyles.AllowHexSpecifier,
                                       CultureInfo.InvariantCulture, out value);
                else
                    ok = long.TryParse(s, NumberStyles.None, CultureInfo.InvariantCulture, out value);
                if (!ok) throw new WireRegistryException("entry " + index + ": msgId \"" + s + "\" is not a number");
            }
            else throw new WireRegistryException("entry " + index + ": msgId must be a number or text");

            // The range is 0 through 0xFFFF; 65536 is refused, not wrapped to 0.
            if (value < 0 || value > 0xFFFF)
                throw new WireRegistryException("entry " + index + ": msgId " + value + " does not fit a u16");
            return (ushort)value;
        }

    }
}
