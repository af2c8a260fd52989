using System.Collections.Generic;
using System.Linq;

namespace Clone.Core.App.Backend
{
    /// <summary>
    /// The entry rows the lobby and the hub renderers resolve: one per entry
    /// the grids can name.
    /// </summary>
    public sealed class EntryInfo
    {
        public int EntryId { get; private set; }

        /// <summary>The entry's game id; hub containers have none.</summary>
        public int? GameId { get; private set; }

        /// <summary>
        /// The entry's game-mode list. Container entries have none.
        /// </summary>
        public IReadOnlyList<int> GameModes { get; private set; }

        /// <summary>True for the negative ids.</summary>
        public bool IsHub { get { return EntryId < 0; } }

        /// <summary>
        /// Called with no modes, params yields an empty array, so the hub rows below get an empty
        /// GameModes, not null.
        /// </summary>
        public EntryInfo(int entryId, int? gameId, params int[] gameModes)
        {
            EntryId = entryId;
            GameId = gameId;
            GameModes = gameModes;
        }
    }

    public static class EntryConfig
    {
        /// <summary>
        /// Built once, on first use of the class. A repeated EntryId in Build makes ToDictionary
        /// throw, and every later access then fails with a TypeInitializationException.
        /// </summary>
        private static readonly Dictionary<int, EntryInfo> Rows = Build();

        private static Dictionary<int, EntryInfo> Build()
        {
            // Each row is (entryId, gameId, modes...). Negative ids are containers with no game.
            // 2720 and 2730 share game 2700 but keep their own mode.
            var rows = new EntryInfo[]
            {
                new EntryInfo(-6, null),
                new EntryInfo(-5, null),
                new EntryInfo(-4, null),
                new EntryInfo(-2, null),
                new EntryInfo(5, 3, 5, 6),
                new EntryInfo(2101, 2101, 2101),
                new EntryInfo(2200, 2200, 2200),
                new EntryInfo(2500, 2500, 2500),
                new EntryInfo(2600, 2600, 2600),
                new EntryInfo(2700, 2700, 2700),
                new EntryInfo(2720, 2700, 2720),
                new EntryInfo(2730, 2700, 2730),
                new EntryInfo(2800, 2800, 2800),
                new EntryInfo(3000, 3000, 3000),
                new EntryInfo(3100, 3100, 3100),
                new EntryInfo(3200, 3200, 3200),
                new EntryInfo(3300, 3300, 3300),
                new EntryInfo(3400, 3400, 3400),
                new EntryInfo(3500, 3500, 3500),
                new EntryInfo(3600, 3600, 3600),
                new EntryInfo(3900, 3900, 3900),
                new EntryInfo(4400, 4400, 4400),
                new EntryInfo(4406, 4406, 4406),
                new EntryInfo(4801, 4801, 4801),
                new EntryInfo(4804, 4804, 4804),
                new EntryInfo(4806, 4806, 4806),
            };
            // Keyed by EntryId, so each id may appear only once above.
            return rows.ToDictionary(r => r.EntryId);
        }

        /// <summary>The row for an entry id, or null when it is not in the table.</summary>
        public static EntryInfo Get(int entryId)
        {
            EntryInfo row;
            return Rows.TryGetValue(entryId, out row) ? row : null;
        }

        /// <summary>Every row.</summary>
        public static IEnumerable<EntryInfo> All { get { return Rows.Values; } }
    }
}
