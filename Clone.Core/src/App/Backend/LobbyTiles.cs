using System.Collections.Generic;
using System.Globalization;

namespace Clone.Core.App.Backend
{
    /// <summary>
    /// One tile of the lobby grid after the server list has been applied: the
    /// slot it occupies, the entry id the tile resolves to and the children
    /// the builder reads out of that id's entry config.
    /// </summary>
    public sealed class LobbyTile
    {
        public string Slot { get; private set; }
        public int EntryId { get; private set; }
        public string Prefab { get; private set; }
        public string LuaClass { get; private set; }
        public string CaptionAr { get; private set; }
        public EntryInfo Entry { get; private set; }

        public LobbyTile(string slot, int entryId, string luaClass, string captionAr)
        {
            Slot = slot;
            EntryId = entryId;
            // Built from the id alone, so entry -5 gives "UIGameEntryS_-5".
            Prefab = "UIGameEntryS_" + entryId.ToString(CultureInfo.InvariantCulture);
            LuaClass = luaClass;
            CaptionAr = captionAr;
            // Null when the id is not in EntryConfig; the tile is still built.
            Entry = EntryConfig.Get(entryId);
        }
    }

    public static class LobbyTiles
    {
        /// <summary>Lobby slot positions 1..8, the server list's order.</summary>
        public static readonly string[] SlotOrder = { "S_1", "S_5", "S_2", "S_6", "S_3", "S_7", "S_4", "S_8" };

        /// <summary>
        /// Ids missing here still get a tile, with empty class and caption.
        /// </summary>
        private static readonly Dictionary<int, KeyValuePair<string, string>> Known = new Dictionary<int, KeyValuePair<string, string>>
        {
            // entry id -> class and caption.
            { -5, new KeyValuePair<string, string>("UIGameEntryTexasMore", "تكساس بوكر") },
            { -6, new KeyValuePair<string, string>("UIGameEntryMore", "لعبة صغيرة") },
            { 4806, new KeyValuePair<string, string>("UIGameLockEntry", "ست 2") },
            { -4, new KeyValuePair<string, string>("UIGameEntryAMatch", "كأس الأبطال") },
            { 5, new KeyValuePair<string, string>("UIGameLockEntry", "عادية") },
            { -2, new KeyValuePair<string, string>("UIGameEntryMore", "ألعاب المكآفات") },
            { 3000, new KeyValuePair<string, string>("UIGameLockEntry", "منجم الذهب") },
            { 2101, new KeyValuePair<string, string>("UIGameLockEntry", "ملك أوليمبوس") },
        };

        /// <summary>Maps a grid's lobby list onto the eight slot positions.</summary>
        public static IReadOnlyList<LobbyTile> Assign(HallGameGrid grid)
        {
            var tiles = new List<LobbyTile>();
            // Stops at the shorter of the eight slots and the list. Extra ids are dropped, and a
            // short list leaves the trailing slots without a tile.
            for (var i = 0; i < SlotOrder.Length && i < grid.Lobby.Count; i++)
            {
                var entryId = grid.Lobby[i];
                KeyValuePair<string, string> content;
                if (!Known.TryGetValue(entryId, out content))
                {
                    content = new KeyValuePair<string, string>(string.Empty, string.Empty);
                }
                tiles.Add(new LobbyTile(SlotOrder[i], entryId, content.Key, content.Value));
            }
            return tiles;
        }
    }
}
