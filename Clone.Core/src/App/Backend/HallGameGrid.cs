/*
 * Holds a lobby list of entry ids and one child-id list per hub entry, and serializes them. The
 * Live and Fallback properties each build a fixed grid on every read. ToJsonString writes "lobby"
 * first and then one key per hub in the order the constructor received them.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace Clone.Core.App.Backend
{
    /// <summary>
    /// The lobby and hub grids, serialized as a JSON object holding
    /// "lobby" plus one key per hub entry.
    /// </summary>
    public sealed class HallGameGrid
    {
        public HallGameGrid(IEnumerable<int> lobby, IEnumerable<KeyValuePair<int, int[]>> hubs)
        {
            _lobby = lobby.ToArray();
            // Hub order is kept in its own list so that ToJsonString can write keys in the order
            // given rather than in dictionary order.
            _hubOrder = new List<KeyValuePair<int, int[]>>(hubs);
            _hubs = new Dictionary<int, int[]>();
            // The dictionary behind Hubs keeps the last value when a hub key repeats.
            foreach (var hub in _hubOrder)
            {
                _hubs[hub.Key] = hub.Value;
            }
        }

        public IReadOnlyList<int> Lobby { get { return _lobby; } }
        public IReadOnlyDictionary<int, int[]> Hubs { get { return _hubs; } }

        /// <summary>The grid the live backend answered with.</summary>
        public static HallGameGrid Live
        {
            get
            {
                var lobby = new[] { -5, 5, -6, -2, 4806, 3000, -4, 2101 };
                var hubs = new Dictionary<int, int[]>();
                hubs.Add(-5, new[] { 2700, 2720, 2730 });
                hubs.Add(-6, new[] { 3000, 2200, 3400, 3600, 3500, 4406, 4400, 3200, 4804 });
                hubs.Add(-2, new[] { 2101, 4806, 2500, 2600, 3100, 3300, 3900, 2800, 4801 });
                return new HallGameGrid(lobby, hubs);
            }
        }

        /// <summary>
        /// The fallback grid.
        /// </summary>
        public static HallGameGrid Fallback
        {
            get
            {
                var lobby = new[] { -5, 5, -6, -2, 3600, 3400, 2200, 2101 };
                var hubs = new Dictionary<int, int[]>();
                hubs.Add(-5, new[] { 2700, 2720, 2730 });
                hubs.Add(-6, new[] { 3400, 2200, 3000, 3200 });
                hubs.Add(-2, new[] { 2101, 2600, 2500 });
                return new HallGameGrid(lobby, hubs);
            }
        }

        /// <summary>The grid as a JSON payload.</summary>
        public string ToJsonString()
        {
            var obj = new JsonObject();
            obj.Add("lobby", JsonArray.Of(_lobby));
            foreach (var hub in _hubOrder)
            {
                // Keys are written with the invariant culture, so hub -5 becomes the key "-5" on
                // any machine.
                obj.Add(hub.Key.ToString(CultureInfo.InvariantCulture), JsonArray.Of(hub.Value));
            }
            return Json.Serialize(obj);
        }

        private readonly int[] _lobby;
        private readonly List<KeyValuePair<int, int[]>> _hubOrder;
        private readonly Dictionary<int, int[]> _hubs;
    }
}
