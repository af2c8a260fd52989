/*
 * Keeps one mock bag per backend, created on first use and shared by the two registered endpoints,
 * the test seams and OverlayUsing. Each bag starts out owning and wearing the default props.
 * getAllProps reports what is owned, useProp checks a requested list and then changes what is in
 * use, and OverlayUsing copies what is in use into user data. A useProp request is checked in full
 * before anything changes, so a failing list leaves the bag as it was.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Runtime.CompilerServices;

namespace Clone.Core.App.Backend
{
    // The two bag endpoints: bag/getAllProps.do lists the owned props, and bag/useProp.do equips a list
    // of props that are known, owned and equipable, at most one per family.
    public static class MockBagEndpoints
    {
        public const string GetAllPropsPath = "bag/getAllProps.do";
        public const string UsePropPath = "bag/useProp.do";

        public const int BadRequest   = -1208;
        public const int UnknownProp  = -1311;
        public const int NotOwned     = -1312;
        public const int NotEquipable = -1313;

        private sealed class Bag
        {
            /// <summary>
            /// Owned and Using start as separate copies of the defaults, so equipping never changes
            /// what is owned.
            /// </summary>
            public readonly List<long> Owned = new List<long>(TempDefaultProps);
            public readonly List<long> Using = new List<long>(TempDefaultProps);
            public readonly HashSet<long> NotEquipable = new HashSet<long>(); // listed, but cannot be equipped
        }
        /// <summary>
        /// The weak keys let a bag go away with its backend, and GetValue creates the bag on the
        /// first lookup for a backend.
        /// </summary>
        private static readonly ConditionalWeakTable<MockHttpBackend, Bag> Bags = new ConditionalWeakTable<MockHttpBackend, Bag>();
        private static Bag Of(MockHttpBackend backend) { return Bags.GetValue(backend, _ => new Bag()); }

        public static void Register(MockHttpBackend backend)
        {
            if (backend == null) throw new ArgumentNullException("backend");
            var bag = Of(backend);

            backend.RegisterEndpoint(GetAllPropsPath, _ =>
            {
                var props = new JsonArray();
                // Each owned prop is reported with a count of one and a last time of zero.
                foreach (long pid in bag.Owned)
                    props.Add(new JsonObject().Add("propId", pid).Add("propNum", 1).Add("realLastTime", 0));
                return props;
            }, true);
            backend.RegisterEndpoint(UsePropPath, delegate(HttpRequest r)
            {
                List<long> ids = ParseIds(r.Get("usePropIds"));
                // A missing, malformed or empty list such as "[]" fails here, before any other
                // check.
                if (ids == null || ids.Count == 0) return new MockEndpointError(BadRequest, "usePropIds must look like [4000,4200]");
                var classes = new HashSet<int>();
                var seen = new HashSet<long>();
                foreach (long pid in ids)
                {
                    // Checks run per id in list order and stop at the first failure: a repeated
                    // id, an id outside the catalogue, one marked not equipable, or a second id of
                    // a family already in the list, e.g. [4000,4007], which are both family 2.
                    if (!seen.Add(pid)) return new MockEndpointError(BadRequest, "usePropIds is not valid.");
                    int family;
                    if (!TempCatalogue.TryGetValue(pid, out family)) return new MockEndpointError(UnknownProp, "This item does not exist.");
                    if (bag.NotEquipable.Contains(pid)) return new MockEndpointError(NotEquipable, "This item cannot be equipped.");
                    if (!classes.Add(family)) return new MockEndpointError(BadRequest, "usePropIds is not valid.");
                }
                // Ownership is checked only after every id has passed the checks above, so
                // [4007,9999] reports the unknown 9999 rather than the unowned 4007.
                foreach (long pid in ids) if (!bag.Owned.Contains(pid)) return new MockEndpointError(NotOwned, "You do not own this item.");
                // Equipping a prop takes off any other prop of its family that is in use.
                foreach (long pid in ids)
                {
                    int fam = TempCatalogue[pid];
                    // Example: with 4000 in use, equipping 4007 removes 4000 (same family 2) and
                    // appends 4007. Ids outside the catalogue stay in use, and Using keeps at most
                    // one catalogued prop per family.
                    bag.Using.RemoveAll(u => u != pid && TempCatalogue.TryGetValue(u, out int f) && f == fam);
                    if (!bag.Using.Contains(pid)) bag.Using.Add(pid);
                }
                return null;
            }, true);
        }

        // Test seam: whether the bag owns the prop.
        internal static bool Owns(MockHttpBackend backend, long propId) { return Of(backend).Owned.Contains(propId); }

        // Test seam: a listed prop that cannot be equipped.
        internal static void MarkNotEquipable(MockHttpBackend backend, long propId) { Of(backend).NotEquipable.Add(propId); }

        // Test seam: adds an owned prop.
        internal static void Add(MockHttpBackend backend, long propId)
        {
            var bag = Of(backend);
            if (!bag.Owned.Contains(propId)) bag.Owned.Add(propId);
        }

        /// <summary>
        /// Both Owned and Using of a new bag start from this list, in this order.
        /// </summary>
        public static readonly long[] TempDefaultProps = { 4200, 4000, 6001, 6002 };

        // Known props and the family each belongs to.
        public static readonly IReadOnlyDictionary<long, int> TempCatalogue =
            new Dictionary<long, int>
            {
                [4000] = 2, [4007] = 2, [4008] = 2, [4034] = 2, [4035] = 2, [4036] = 2,
                [4037] = 2, [4038] = 2, [4041] = 2, [4051] = 2, [4052] = 2, [4053] = 2,
                [4054] = 2, [4055] = 2, [4056] = 2, [4057] = 2, [4200] = 1, [4207] = 1,
                [4208] = 1, [4209] = 1, [4211] = 1, [4222] = 1, [4223] = 1, [4224] = 1,
                [4225] = 1, [4226] = 1, [4227] = 1, [6001] = 10, [6002] = 11, [6007] = 11,
                [6008] = 11, [6010] = 10,
                [4060] = 2, [4228] = 1, [4061] = 2, [4229] = 1,
                [4301] = 15,
            };

        // Writes the equipped props into the user data as propUsingList, a JSON array of ids.
        public static void OverlayUsing(MockHttpBackend backend, JsonObject userData)
        {
            // With either argument missing nothing is written; otherwise a bag is created if the
            // backend has none yet, so the defaults are written.
            if (backend == null || userData == null) return;
            var list = new JsonArray();
            foreach (long pid in Of(backend).Using) list.Add(pid);
            userData.Add("propUsingList", list);
        }

        internal static List<long> ParseIds(string json)
        {
            if (string.IsNullOrEmpty(json)) return null;
            string t = json.Trim();
            // Only a bracketed list is accepted, and pieces are split on commas with no nesting,
            // so "[4000,4200]" gives two ids.
            if (t.Length < 2 || t[0] != '[' || t[t.Length - 1] != ']') return null;
            var ids = new List<long>();
            foreach (string piece in t.Substring(1, t.Length - 2).Split(','))
            {
                // Whitespace and then double quotes are trimmed, so a quoted "4000" reads as 4000;
                // empty pieces are skipped, which makes "[]" an empty list.
                string p = piece.Trim().Trim('"');
                if (p.Length == 0) continue;
                long pid;
                // A single piece that is not a whole number fails the whole list with null.
                if (!long.TryParse(p, NumberStyles.Integer, CultureInfo.InvariantCulture, out pid)) return null;
                ids.Add(pid);
            }
            return ids;
        }
    }
}
